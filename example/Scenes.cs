/*
 * Registers one builder per scene key and builds, in code, the objects each scene's scripts reach
 * through their fields. BuildTitle makes the spirit root and keeps its player and skin holder in
 * static fields. BuildChooseSpirit later hands those fields to ChooseSpirit, so the title builder
 * must run first. Cure scenes build their own player rig through CurePlayerRig, and CureMap and
 * CureSettings give every cure map its scripts with panels and buttons hidden. Reflection reads
 * and writes script fields by name, and Under moves buttons beneath their panel so that hiding the
 * panel hides them too.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes of the start, with just the objects their scripts use, the way the scene files
/// would (those are not written). The spirit root lives in the title scene and is kept across scenes.
/// </summary>
public static class Scenes
{
    public const string Title = "Title";
    public const string Transition = "Spirits_Assets/Scenes/Common/TransitionScene";
    public const string ChooseSpirit = "Spirits_Assets/Scenes/Common/ChooseSpiritScene";
    public const string MainMap = "Spirits_Assets/Scenes/Maps/MainMap/MainMap";
    public const string CureTransition = "Cure_Assets/Scenes/Common/TransitionScene";
    public const string CureMap01 = "Cure_Assets/Scenes/Map01/Map01";

    /// <summary>
    /// Set by BuildSpiritRoot and read by BuildChooseSpirit; both stay null until a spirit root is
    /// built.
    /// </summary>
    public static GameObject Player;
    public static GameObject SkinHolder;

    public static void RegisterAll()
    {
        EngineHost.RegisterScene(Title, BuildTitle);
        EngineHost.RegisterScene(Transition, () => EngineHost.Fill(new GameObject("Transition").AddComponent<TransitionSceneMain>()));
        EngineHost.RegisterScene(ChooseSpirit, BuildChooseSpirit);
        EngineHost.RegisterScene(MainMap, BuildMainMap);
        EngineHost.RegisterScene(CureTransition, () =>
        {
            CurePlayerRig();
            EngineHost.Fill(new GameObject("Transition").AddComponent<TransitionCure>());
        });
        EngineHost.RegisterScene(CureMap01, BuildCureMap01);
    }

    /// <summary>
    /// With no parent the button stays a root object; SetParent with false keeps its local position
    /// rather than its world one.
    /// </summary>
    public static Button NewButton(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<Button>();
    }

    public static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Only a skinIndex above zero adds a SkinIndex, so the twelve spirit models, built with the
    /// default 0, get none.
    /// </summary>
    static GameObject Model(string name, string tag, int skinIndex = 0)
    {
        var model = new GameObject(name) { tag = tag };
        if (skinIndex > 0) model.AddComponent<SkinIndex>().TheSkinIndex = skinIndex;
        return EngineHost.MakeAsset(model);
    }

    /// <summary>A public field of a script, read by its name.</summary>
    public static T Field<T>(object script, string name) => (T)script.GetType().GetField(name).GetValue(script);

    /// <summary>
    /// Returns at once when the panel field is missing, and skips part fields that are missing,
    /// null or not Components, so parts held as GameObjects stay put. A panel field that holds null
    /// throws NullReferenceException.
    /// </summary>
    static void Under(object script, string panel, params string[] parts)
    {
        FieldInfo panelField = script.GetType().GetField(panel);
        if (panelField == null) return;
        Transform parent = ((GameObject)panelField.GetValue(script)).transform;
        foreach (string part in parts)
            if (script.GetType().GetField(part)?.GetValue(script) is Component c) c.transform.SetParent(parent, false);
    }

    static void BuildTitle()
    {
        new GameObject("StartGame").AddComponent<StartGameBtn>().Button_Start_Game = NewButton("StartGameBtn");
        new GameObject("StartCure").AddComponent<StartCureBtn>().StartGameBtn = NewButton("StartCureBtn");
        // Built after the two title buttons; it sets Player and SkinHolder for BuildChooseSpirit.
        BuildSpiritRoot();
    }

    /// <summary>The player, its camera, the joystick, the skins holder and SAllGScript, kept across scenes.</summary>
    public static GameObject BuildSpiritRoot()
    {
        var root = new GameObject("SpiritRoot");
        root.AddComponent<SpiritAllGlobal>();
        var joystick = Child("SpiritMove", root.transform).AddComponent<UltimateJoystick>();
        joystick.joystickName = "SpiritMove";

        Player = Child("Player", root.transform);
        Player.tag = "Player";
        Player.AddComponent<CharacterController>();
        var camera = Child("Main Camera", root.transform);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var cameraController = camera.AddComponent<CameraControllerSpi>();
        cameraController.target = Player.transform;

        var models = Player.AddComponent<SetPlayerPrefab>();
        models.PlayerContainer = Child("PlayerContainer", Player.transform);
        // Sets twelve fields by name, from Feather01 to Clover04: kind "Snow" with stage 3 gives
        // "Snow03". If SetPlayerPrefab lacks that name, GetField returns null and SetValue throws.
        foreach (string kind in new[] { "Feather", "Snow", "Clover" })
            for (int stage = 1; stage <= 4; stage++)
                typeof(SetPlayerPrefab).GetField(kind + "0" + stage).SetValue(models, Model(kind + "0" + stage, "SpiritPrefab"));

        var player = Player.AddComponent<SPlayer>();
        player.cameraController = cameraController;
        player.FoxMoveJoystick = joystick;
        player.JumpBtn01 = NewButton("JumpBtn01", root.transform);
        player.JumpBtn02 = NewButton("JumpBtn02", root.transform);
        player.JumpBtn01OBJ = player.JumpBtn01.gameObject;
        player.JumpBtn02OBJ = player.JumpBtn02.gameObject;
        player.Button_NPC = NewButton("Button_NPC", root.transform).gameObject;
        player.Button_NPC.SetActive(false);
        EngineHost.Fill(player, root.transform);

        SkinHolder = Child("IconSkin", root.transform);
        var skins = SkinHolder.AddComponent<SetSkinPrefab>();
        skins.PlayerContainer = models.PlayerContainer;
        // Indexes 1 and 2 make Model add a SkinIndex, which the spirit models never get.
        skins.Skin_JQRM = Model("Skin_JQRM", "SkinPrefab", 1);
        skins.Skin_Cure = Model("Skin_Cure", "SkinPrefab", 2);

        var global = Child("SAllGScript", root.transform);
        global.tag = "AllGScript";
        global.AddComponent<SAllGScript>().iconTaskShowHide = global;
        EngineHost.Fill(global.AddComponent<IconShowHide>(), root.transform).iconShow.gameObject.SetActive(false);
        return root;
    }

    static void BuildChooseSpirit()
    {
        var choose = new GameObject("ChooseSpirit").AddComponent<ChooseSpirit>();
        choose.Player = Player;
        choose.IconSkin = SkinHolder;
        choose.Panel_NickName = new GameObject("Panel_NickName");
        choose.Panel_NickName.SetActive(false);
        choose.NickNameTips = new GameObject("NickNameTips");
        choose.NickNameTips.AddComponent<MyTips>();
        choose.NickNameTips.AddComponent<Text>().text = "昵称须为1-6位中文、字母或数字";
        choose.NickNameTips.SetActive(false);
        EngineHost.Fill(choose);
        // Must follow Fill, because Under reads these fields and skips any that are still null.
        Under(choose, "Panel_NickName", "Button_Close_NickName", "Button_NickName_ok", "NickNameInputText");
    }

    static void BuildMainMap()
    {
        new GameObject("SceneStart").AddComponent<SceneStartMainMap>();
        var delivery = new GameObject("MainMapDelivery").AddComponent<MainMapDelivery>();
        delivery.the_panel = new GameObject("the_panel");
        // After Fill, the button is moved to the root so that hiding the_panel leaves it active in
        // the hierarchy.
        EngineHost.Fill(delivery, delivery.the_panel.transform);
        delivery.the_btn.transform.SetParent(null);
        delivery.the_panel.SetActive(false);
        var task = new GameObject("TaskMainMap").AddComponent<TaskMainMap>();
        // For i = 3, delivery's Btn_Map_03 object goes into task's btn_03_Enable. These reads rely
        // on delivery's Fill, since nothing else in this builder sets the Btn_Map fields.
        for (int i = 2; i <= 6; i++)
            typeof(TaskMainMap).GetField("btn_0" + i + "_Enable").SetValue(task, Field<Button>(delivery, "Btn_Map_0" + i).gameObject);
        EngineHost.Fill(task, delivery.the_panel.transform);
        // Moved out of the hidden panel for the same reason as the_btn.
        task.Icon_Task.transform.SetParent(null);
    }

    /// <summary>The cure mode's own player, camera and "CureMove" joystick.</summary>
    public static GameObject CurePlayerRig()
    {
        var joystick = new GameObject("CureMove").AddComponent<UltimateJoystick>();
        joystick.joystickName = "CureMove";
        var player = new GameObject("CurePlayer") { tag = "Player" };
        player.AddComponent<CharacterController>();
        player.AddComponent<Animator>();
        var camera = new GameObject("Cure Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        var cameraController = camera.AddComponent<CameraControllerSpi>();
        cameraController.target = player.transform;
        var cure = player.AddComponent<CurePlayer>();
        cure.cameraController = cameraController;
        cure.FoxMoveJoystick = joystick;
        cure.staffEffect = Child("staffEffect", player.transform);
        return player;
    }

    /// <summary>A cure map's script with its buttons and panels, hidden as the scene starts them.</summary>
    public static T CureMap<T>() where T : MonoBehaviour
    {
        // The rig is built here, so a builder that calls CureMap must not also call CurePlayerRig,
        // or two tagged players and cameras result.
        CurePlayerRig();
        T map = EngineHost.Fill(new GameObject(typeof(T).Name).AddComponent<T>());
        (typeof(T).GetField("theSound")?.GetValue(map) as GameObject)?.AddComponent<AudioSource>();
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            string n = field.Name;
            // && binds before ||, so the GameObject type test covers only the panel, Effect and
            // FireWorks names. A GameObject panel_NPC is hidden and a Button named panelX is not,
            // while cureBtn, deliveryBtn and NPCBtn are hidden whatever their type.
            bool hidden = field.FieldType == typeof(GameObject) && (n.StartsWith("panel") || n.StartsWith("Panel") || n.StartsWith("Effect") || n == "FireWorks")
                || n == "cureBtn" || n == "deliveryBtn" || n == "NPCBtn";
            // Null fields are skipped; a Component field hides its GameObject.
            if (hidden && field.GetValue(map) is UnityEngine.Object o)
                (o is Component c ? c.gameObject : (GameObject)o).SetActive(false);
        }
        // Under skips panels that a map type lacks, so every cure map shares this list; moved
        // parts inherit their panel's hidden state.
        Under(map, "panel_NPC", "NPCBtnClose");
        Under(map, "panel_delivery", "text_progress", "btn_enabel", "btn_disable", "panel_delivery_close");
        Under(map, "panel_delivery_Confirm", "btn_OK", "btn_cancel");
        Under(map, "Panel_First", "Btn_First");
        Under(map, "Panel_First_Cure", "Btn_First_Cure");
        return map;
    }

    public static CureSetting CureSettings()
    {
        var setting = EngineHost.Fill(new GameObject("CureSetting").AddComponent<CureSetting>());
        Under(setting, "Panel_setting", "Button_Setting_Close", "Button_Setting_Help", "Button_Setting_Restart", "Button_Setting_Exit", "Toggle_Low", "Toggle_Mid", "Toggle_Hight");
        Under(setting, "Panel_Restart", "Restart_OK", "Restart_Cancel");
        // Hidden after Under, so the moved buttons and toggles go hidden with their panels.
        setting.Panel_setting.SetActive(false);
        setting.Panel_Restart.SetActive(false);
        return setting;
    }

    static void BuildCureMap01()
    {
        CureMap01 map = CureMap<CureMap01>();
        // Tree01 to Tree06 get treeIndex "1" to "6", share the map's cureBtn and refer to the map
        // object.
        for (int i = 1; i <= 6; i++)
        {
            var tree = new GameObject("Tree0" + i).AddComponent<CureColl01>();
            tree.cureBtn = map.cureBtn;
            tree.sceneMess = map.gameObject;
            tree.treeIndex = i.ToString();
        }
        new GameObject("CureDeColl01").AddComponent<CureDeColl01>().Btn_Delivery = map.deliveryBtn;
        new GameObject("CureNpc01").AddComponent<CureNpc01>().btn_Npc = map.NPCBtn;
        CureSettings();
    }
}
