/*
 * Drives the heads-up icons and panels with simulated clicks, then checks what is visible, what
 * was saved to preferences and which slots are listed. Each test builds its scene objects inside
 * the callback passed to Open, and the assertions rely on the references captured there. The hide
 * and show icons come from the object tagged AllGScript, which stays the same across the maps a
 * test opens. Task icons, bag panels and skin panels are rebuilt for each map. Bag and skin slots
 * share the Item helper, and SkinPanel is internal so other tests can reuse the same skin rig.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J09 hide/show icons, J10 task panel, J11 spirit info, J12 bag, J13 skins.</summary>
public class HudTests : GameTest
{
    /// <summary>
    /// Looks the component up on every call rather than caching it, so it always reflects the
    /// object that carries the AllGScript tag at that moment.
    /// </summary>
    static IconShowHide Icons() => GameObject.FindWithTag("AllGScript").GetComponent<IconShowHide>();

    /// <summary>
    /// Returns null if Open never runs the callback, so callers depend on the callback running
    /// before Open returns.
    /// </summary>
    static TaskNoIcon MapWithTaskIcon(string scene)
    {
        TaskNoIcon task = null;
        Open(scene, () => task = EngineHost.Fill(new GameObject("TaskNoIcon").AddComponent<TaskNoIcon>()));
        return task;
    }

    [Fact]
    public void J09_HidingTheIconsHidesTheMapsTaskIconAndTheNextMapFollowsTheSavedFlag()
    {
        StartSpiritWorld();
        // The flag starts at 1 so the first map shows its task icon. Hiding must then write 0, and
        // showing must write 1 back.
        PlayerPrefs.SetInt("S_Icon_Flag", 1);
        TaskNoIcon first = MapWithTaskIcon("Test/MapA");
        Assert.True(Shown(first.Icon_Task));
        IconShowHide icons = Icons();
        Click(icons.iconHide);
        Assert.False(Shown(icons.iconSetting) || Shown(icons.iconSpirit) || Shown(icons.iconBag) || Shown(icons.iconSkin) || Shown(icons.iconHide));
        Assert.True(Shown(icons.iconShow));
        Assert.False(Shown(first.Icon_Task));
        Assert.Equal(0, PlayerPrefs.GetInt("S_Icon_Flag"));

        // A map opened after hiding must read the saved 0 and start with its task icon already
        // hidden.
        TaskNoIcon second = MapWithTaskIcon("Test/MapB");
        Assert.False(Shown(second.Icon_Task));
        Click(icons.iconShow);
        Assert.True(Shown(icons.iconSetting) && Shown(icons.iconSkin) && Shown(icons.iconHide) && Shown(second.Icon_Task));
        Assert.False(Shown(icons.iconShow));
        Assert.Equal(1, PlayerPrefs.GetInt("S_Icon_Flag"));
    }

    [Fact]
    public void J09_AMapWithoutATaskIconOrAnUnloadedIconIsSkipped()
    {
        StartSpiritWorld();
        // Leaves MapA's task icon behind and then moves to a scene with no task component, so the
        // later clicks must cope with a map that has no icon.
        MapWithTaskIcon("Test/MapA");
        Open("Test/Empty", () => { });
        IconShowHide icons = Icons();
        Click(icons.iconHide);
        Click(icons.iconShow);
        // The third map carries a TaskStar03 rather than a TaskNoIcon. The test passes only if
        // hiding there completes and the show icon is still visible.
        Open("Test/Star03", () => EngineHost.Fill(new GameObject("TaskStar03").AddComponent<TaskStar03>()));
        Click(icons.iconHide);
        Assert.True(Shown(icons.iconShow));
    }

    [Fact]
    public void J10_TheTaskIconOpensAndClosesThePanel()
    {
        IconTask task = null;
        Open("Test/Map", () =>
        {
            task = EngineHost.Fill(new GameObject("IconTask").AddComponent<IconTask>());
            // The panel is forced closed first, so the open assertion proves that the click
            // changed it.
            task.panel_task.SetActive(false);
        });
        Click(task.icon_task);
        Assert.True(Shown(task.panel_task));
        Click(task.button_close);
        Assert.False(Shown(task.panel_task));
    }

    [Fact]
    public void J11_TheSpiritPanelShowsTheCurrentSpiritsInfo()
    {
        // The expected panel text follows this save: the name, a type label for index 2, a map
        // count of 2 from the two listed map ids, and 42 experience.
        SaveSpirit(2, "三叶", 42, Scenes.MainMap, 14, 24);
        IconSpirit info = null;
        Open("Test/Map", () =>
        {
            info = EngineHost.Fill(new GameObject("IconSpirit").AddComponent<IconSpirit>());
            info.Panel_Spirit.SetActive(false);
            info.Panel_Exp_Detail.SetActive(false);
        });
        Click(info.Button_Spirit);
        Assert.True(Shown(info.Panel_Spirit));
        Assert.Equal(new[] { "三叶", "生命精灵", "2", "42" }, new[] { info.SpiritName.text, info.SpiritType.text, info.SpiritMapCount.text, info.SpiritExp.text });
        Click(info.Button_Exp_Detail);
        Assert.True(Shown(info.Panel_Exp_Detail));
        Click(info.Button_Exp_Detail_Close);
        Click(info.Button_Spirit_Close);
        Assert.False(Shown(info.Panel_Spirit) || Shown(info.Panel_Exp_Detail));
    }

    /// <summary>
    /// Builds a clickable slot from a Button, an Image whose sprite carries the item name, and an
    /// inactive child named outline. Because T is generic, the outline is written by reflection
    /// into a public field named outLineImage. T must declare that field, or GetField returns null
    /// and SetValue throws. The set callback fills the type-specific fields before the object is
    /// handed to EngineHost.MakeAsset.
    /// </summary>
    static GameObject Item<T>(string name, Action<T> set) where T : MonoBehaviour
    {
        var item = new GameObject(name);
        item.AddComponent<Button>();
        item.AddComponent<Image>().sprite = new Sprite { name = name };
        var outline = Scenes.Child("outline", item.transform);
        outline.SetActive(false);
        T click = item.AddComponent<T>();
        typeof(T).GetField("outLineImage").SetValue(click, outline);
        set(click);
        return EngineHost.MakeAsset(item);
    }

    static GameObject BagItem(string name, string description) => Item<BagItemClick>(name, c =>
    {
        (c.bagName, c.bagDescription) = (name, description);
        c.countText = Scenes.Child("count", c.transform).AddComponent<Text>();
    });

    [Fact]
    public void J12_TheBagListsKnownItemsWithCountsAndAClickShowsTheDetail()
    {
        SaveSpirit(1);
        // Three pairs are saved, but only two slots are expected. The pair with 99 yields no slot,
        // and the other two appear in saved order with their second numbers, 4 and 2, as counts.
        PlayerPrefs.SetString("S_Bag_Snow", "[[31,4],[99,1],[12,2]]");
        IconBag bag = null;
        Open("Test/Map", () =>
        {
            bag = new GameObject("IconBag").AddComponent<IconBag>();
            bag.panel_Bag = new GameObject("panel_Bag") { tag = "PanelBag" };
            EngineHost.Fill(bag.panel_Bag.AddComponent<PanelBag>()).bagIamge.AddComponent<Image>();
            bag.panel_Bag.GetComponent<PanelBag>().nullImage.AddComponent<Image>();
            // Each item field gets its own asset named after the field, so a slot's bagName shows
            // which field it was built from.
            foreach (string field in new[] { "bagPrefab01", "bagPrefab02", "bagPrefab03", "Bag_Time", "Bag_JFYL", "Bag_Time_Sui", "Bag_Time_Sui_Island" })
                typeof(IconBag).GetField(field).SetValue(bag, BagItem(field, "about " + field));
            EngineHost.Fill(bag);
            bag.panel_Bag.SetActive(false);
        });
        PanelBag panel = bag.panel_Bag.GetComponent<PanelBag>();
        Click(bag.iconBag);
        var slots = bag.bagPrefabParent.transform.Cast<Transform>().Select(t => t.GetComponent<BagItemClick>()).ToList();
        Assert.Equal(new[] { ("Bag_Time_Sui_Island", "4"), ("Bag_JFYL", "2") }, slots.Select(s => (s.bagName, s.countText.text)));
        // Opening the bag selects the first slot: its outline is shown, and the detail panel shows
        // its name and count.
        Assert.True(Shown(slots[0].outLineImage));
        Assert.Equal(("Bag_Time_Sui_Island", "拥有数量：4"), (panel.bagName.text, panel.bagCount.text));

        // Selecting another slot moves the outline to it and replaces the name, count, description
        // and image sprite with that slot's values.
        Click(slots[1].GetComponent<Button>());
        Assert.False(Shown(slots[0].outLineImage));
        Assert.True(Shown(slots[1].outLineImage));
        Assert.Equal(("Bag_JFYL", "拥有数量：2", "about Bag_JFYL"), (panel.bagName.text, panel.bagCount.text, panel.bagDescription.text));
        Assert.Equal("Bag_JFYL", panel.bagIamge.GetComponent<Image>().sprite.name);

        // Closing and reopening must leave exactly two slots, so the list must not be appended a
        // second time.
        Click(bag.buttonClose);
        Click(bag.iconBag);
        Assert.Equal(2, bag.bagPrefabParent.transform.Cast<Transform>().Count());
    }

    /// <summary>
    /// These ids are the numbers stored in the saved skin lists: Skin_JQRM is 1 and Skin_Cure is 2.
    /// </summary>
    static GameObject SkinItem(string name, int id) => Item<SkinItemClick>(name, c => (c.skinName, c.itemIndex) = (name, id));

    /// <summary>The skin icon and its closed panel, sharing the slot parents, with the skins holder.</summary>
    internal static IconSkin SkinPanel()
    {
        // The icon and the panel are given the same four slot parents, copied after
        // EngineHost.Fill(skins), so a slot moved through one is found under the other. The tips
        // and the panel start closed so tests can see them open.
        var skins = new GameObject("IconSkin").AddComponent<IconSkin>();
        skins.panel_Skin = new GameObject("panel_Skin") { tag = "PanelSkin" };
        (skins.Skin_JQRM, skins.Skin_Cure) = (SkinItem("Skin_JQRM", 1), SkinItem("Skin_Cure", 2));
        EngineHost.Fill(skins);
        var panel = skins.panel_Skin.AddComponent<PanelSkin>();
        (panel.skinOn01PrefabParent, panel.skinOn02PrefabParent, panel.skinOn03PrefabParent, panel.skinOffPrefabParent) =
            (skins.skinOn01PrefabParent, skins.skinOn02PrefabParent, skins.skinOn03PrefabParent, skins.skinOffPrefabParent);
        panel.Icon_Skin = Scenes.SkinHolder;
        EngineHost.Fill(panel);
        panel.skinIamge.AddComponent<Image>();
        panel.nullImage.AddComponent<Image>();
        panel.panel_Skin_Tips.SetActive(false);
        skins.panel_Skin.SetActive(false);
        return skins;
    }

    [Fact]
    public void J13_SkinsArePutOnIntoTheFirstFreeSlotAndTakenOffBackToTheSpares()
    {
        StartSpiritWorld();
        SaveSpirit(0);
        // The spare list [2,1] puts Skin_Cure before Skin_JQRM, and the listed slots are expected
        // in that order.
        PlayerPrefs.SetString("S_Skin_Feather_Off", "[2,1]");
        IconSkin skins = null;
        TaskRain02 range = null;
        Open("Test/Rain02", () =>
        {
            skins = SkinPanel();
            range = EngineHost.Fill(new GameObject("SkinRangeRain02") { tag = "SkinRangeRain02" }.AddComponent<TaskRain02>());
        });
        // Setting cure range rain02 lets wearing a skin show the range's cure button. The button
        // is hidden first to prove that wearing changes it.
        GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetCureRange("rain02");
        PanelSkin skinPanel = skins.panel_Skin.GetComponent<PanelSkin>();
        range.btn_Cure.gameObject.SetActive(false);

        Click(skins.iconSkin);
        var spares = skins.skinOffPrefabParent.transform.Cast<Transform>().ToList();
        Assert.Equal(new[] { "Skin_Cure(Clone)", "Skin_JQRM(Clone)" }, spares.Select(t => t.name));
        Assert.Equal(("Skin_Cure", "穿戴"), (skinPanel.skinName.text, skinPanel.buttonText.text));

        // Wearing the selected Skin_Cure writes its id 2 to the first slot key and removes 2 from
        // the spares, leaving [1]. It also adds the skin's model and moves its slot under the
        // first on-slot parent.
        Click(skinPanel.theButton);
        Assert.Equal(2, PlayerPrefs.GetInt("S_Skin_Feather_On_01"));
        Assert.Equal(new[] { 1 }, Json<List<int>>("S_Skin_Feather_Off"));
        Assert.Equal(new[] { "Skin_Cure(Clone)" }, Models());
        Assert.Equal(skins.skinOn01PrefabParent.transform, spares[0].parent);
        Assert.True(Shown(range.btn_Cure));

        Click(spares[0].GetComponent<Button>());
        Assert.Equal("脱下", skinPanel.buttonText.text);
        // Taking the skin off deletes the slot key and puts 2 back at the front of the spares,
        // giving [2,1] again. It also removes the model and hides the cure button.
        Click(skinPanel.theButton);
        Assert.False(PlayerPrefs.HasKey("S_Skin_Feather_On_01"));
        Assert.Equal(new[] { 2, 1 }, Json<List<int>>("S_Skin_Feather_Off"));
        Assert.Empty(Models());
        Assert.False(Shown(range.btn_Cure));
    }

    [Fact]
    public void J13_WithAllThreeSlotsFullTheTipsShowAndNothingChanges()
    {
        StartSpiritWorld();
        SaveSpirit(0);
        PlayerPrefs.SetString("S_Skin_Feather_Off", "[1]");
        // All three slot keys hold 2 while the spares hold only 1, so the selected spare has no
        // free slot.
        foreach (string slot in new[] { "01", "02", "03" }) PlayerPrefs.SetInt("S_Skin_Feather_On_" + slot, 2);
        IconSkin skins = null;
        Open("Test/Map", () => skins = SkinPanel());
        PanelSkin panel = skins.panel_Skin.GetComponent<PanelSkin>();
        Click(skins.iconSkin);
        Assert.Equal(3, new[] { skins.skinOn01PrefabParent, skins.skinOn02PrefabParent, skins.skinOn03PrefabParent }.Count(p => p.transform.Cast<Transform>().Any()));
        // Pressing the wear button with no free slot must only open the tips; the spares and
        // models stay unchanged.
        Click(panel.theButton);
        Assert.True(Shown(panel.panel_Skin_Tips));
        Assert.Equal(new[] { 1 }, Json<List<int>>("S_Skin_Feather_Off"));
        Assert.Empty(Models());
        Click(panel.buttonClose_Tips);
        Assert.False(Shown(panel.panel_Skin_Tips));
    }
}
