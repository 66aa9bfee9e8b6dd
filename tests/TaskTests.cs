/*
 * Tests the per-map task scripts by building each scene's objects in code. Open loads a test scene
 * whose builder creates the components, EngineHost.Fill populates their fields, and Script<T> adds
 * the AudioSource and MyTips components that sound and tip objects need. The constructor saves
 * spirit 0 before each test, so every key read here carries the Feather suffix. The player then
 * moves through trigger zones with Enter and Leave, clicks buttons, and the tests check the bag,
 * the task counters and which objects are shown. The bag is a JSON array of [item id, count]
 * pairs, and an entry is dropped when it is used up, as the "[]" checks show.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J21 Island01, J22 cactus child, J23/J24 Rainforest, J25-J27 Star maps.</summary>
public class TaskTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from a booted world with
    /// spirit 0 saved and S_Icon_Flag set to 1.
    /// </summary>
    public TaskTests()
    {
        StartSpiritWorld();
        SaveSpirit(0);
        PlayerPrefs.SetInt("S_Icon_Flag", 1);
    }

    /// <summary>
    /// Creates a GameObject named after the type unless a name is given, fills the component, then
    /// scans its public GameObject fields by reflection. A field whose name contains "Sound" gets
    /// an AudioSource and one containing "Tips" gets MyTips; a name containing both gets both.
    /// Fields left null fail the pattern match and are skipped.
    /// </summary>
    static T Script<T>(string name = null) where T : MonoBehaviour
    {
        T script = EngineHost.Fill(new GameObject(name ?? typeof(T).Name).AddComponent<T>());
        foreach (var field in typeof(T).GetFields())
            if (field.FieldType == typeof(GameObject) && field.GetValue(script) is GameObject go)
            {
                if (field.Name.Contains("Sound")) go.AddComponent<AudioSource>();
                if (field.Name.Contains("Tips")) go.AddComponent<MyTips>();
            }
        return script;
    }

    /// <summary>
    /// Reads the raw JSON text, so assertions compare exact formatting and entry order, not just
    /// contents.
    /// </summary>
    static string Bag => PlayerPrefs.GetString("S_Bag_Feather");

    [Fact]
    public void J21_ConstellationPiecesArePickedOnceAndRepairTheConstellation()
    {
        GetIsland01Time piece = null;
        // The builder assigns the captured variable, so each Open or Load that runs it leaves
        // piece pointing at the newest instance.
        Action build = () =>
        {
            piece = Script<GetIsland01Time>();
            piece.recordId = "I01_t1";
        };
        Open("Test/Island01", build);
        Assert.True(Shown(piece));
        Enter(piece);
        // The first pickup adds one item 31 and records the piece's id under
        // S_BagRecordIs_Feather.
        Assert.Equal("[[31,1]]", Bag);
        Assert.Equal(new[] { "I01_t1" }, Json<List<string>>("S_BagRecordIs_Feather"));
        Assert.True(Shown(piece.GetTimeTips) && piece.SoundGetTimeLight.GetComponent<AudioSource>().isPlaying);
        Assert.False(Shown(piece));
        // Reloading with the same record id and running a frame leaves the piece hidden, because
        // its id is already recorded.
        Load("Test/Island01");
        EngineHost.Frame();
        Assert.False(Shown(piece));
        // A different record id counts as a new piece, so the item 31 count goes from 1 to 2.
        Open("Test/Island01b", () => { build(); piece.recordId = "I01_t2"; });
        Enter(piece);
        Assert.Equal("[[31,2]]", Bag);

        // The counter is set before the scene is built, so the task's startup reads it. The shown
        // stage follows the counter: 2 shows xinzuo_08, 4 shows xinzuo_10 and 6 shows xinzuo_12.
        // Only the map buttons reached so far are shown.
        PlayerPrefs.SetInt("Task_Feather_I01_01", 2);
        DeFireWorkColl fireworks = null;
        TaskIsland01 task = null;
        Open("Test/Island01c", () =>
        {
            fireworks = Script<DeFireWorkColl>();
            fireworks.Panel_Delivery.SetActive(false);
            task = new GameObject("TaskIsland01").AddComponent<TaskIsland01>();
            (task.btn_Map_01, task.btn_Map_02, task.btn_Map_03, task.icon_Repair) = (fireworks.btn_Map_01, fireworks.btn_Map_02, fireworks.btn_Map_03, fireworks.icon_Repair);
            EngineHost.Fill(task).SoundRepair.AddComponent<AudioSource>();
            task.RepairTips.AddComponent<MyTips>();
            // All stages start hidden, so the single stage shown afterwards comes only from the
            // task.
            foreach (var stage in new[] { task.xinzuo_06, task.xinzuo_07, task.xinzuo_08, task.xinzuo_09, task.xinzuo_10, task.xinzuo_11, task.xinzuo_12 }) stage.SetActive(false);
        });
        Assert.Equal("任务进度：2/6", task.Task01Text.text);
        Assert.True(Shown(task.xinzuo_08) && Shown(task.btn_Map_01));
        Assert.False(Shown(task.btn_Map_02) || Shown(task.btn_Map_03));

        // Leaving and then entering fires the zone's enter handling again with the current bag.
        Leave(fireworks);
        Enter(fireworks);
        Assert.True(Shown(fireworks.icon_Delivery) && Shown(fireworks.icon_Repair));
        // Repair removes the whole item 31 entry, here two pieces, and adds 2 to the counter,
        // moving it from 2 to 4. The stage and map buttons advance with it and the repair icon
        // hides.
        Click(fireworks.icon_Repair);
        Assert.Equal(4, PlayerPrefs.GetInt("Task_Feather_I01_01"));
        Assert.Equal("[]", Bag);
        Assert.Equal("任务进度：4/6", task.Task01Text.text);
        Assert.True(Shown(task.xinzuo_10) && Shown(task.btn_Map_02));
        Assert.False(Shown(task.xinzuo_08) || Shown(task.btn_Map_03) || Shown(task.icon_Repair));

        // The delivery icon shows only while inside. Re-entering without pieces does not bring the
        // repair icon back.
        Leave(fireworks);
        Assert.False(Shown(fireworks.icon_Delivery));
        Enter(fireworks);
        Assert.False(Shown(fireworks.icon_Repair));
        // With three item 31 pieces and an item 12, repair still adds 2 (4 to 6) and drops the
        // whole 31 entry, leaving item 12 untouched.
        PlayerPrefs.SetString("S_Bag_Feather", "[[12,1],[31,3]]");
        Enter(fireworks);
        Click(fireworks.icon_Repair);
        Assert.Equal("任务进度：6/6", task.Task01Text.text);
        Assert.Equal("[[12,1]]", Bag);
        Assert.True(Shown(task.xinzuo_12) && Shown(task.btn_Map_03));

        // Island04 is registered as an empty scene so the delivery travel can load it.
        EngineHost.RegisterScene("Spirits_Assets/Scenes/Maps/Island04/Island04", () => { });
        Click(fireworks.icon_Delivery);
        Assert.True(Shown(fireworks.Panel_Delivery));
        // The button's listener is invoked directly. It saves Island04 as the current scene with a
        // return position whose z is 4.
        fireworks.btn_Map_03.onClick.Invoke();
        Assert.Equal("Spirits_Assets/Scenes/Maps/Island04/Island04", Json<CurrentPosition>("CP_Feather").scene);
        Assert.Equal(4f, Json<ReturnCityPosition>("RP_Feather").poZ);
        Assert.Equal("Spirits_Assets/Scenes/Maps/Island04/Island04", PlayerPrefs.GetString("NextScenesName"));
    }

    [Fact]
    public void J22_TheCactusChildUnlocksTheDesertAndTheDesertMarksItDone()
    {
        // Task_Feather_I01_X starts at 0. Clicking the island child sets it to 1, which the main
        // map reads to enable button 5. Clicking the desert child then sets it to 2, and clicking
        // the island child again leaves it at 2, so the value never drops back.
        CactusCollIsland island = null;
        Open("Test/Island", () => island = Script<CactusCollIsland>());
        Assert.Equal(0, PlayerPrefs.GetInt("Task_Feather_I01_X"));
        // The child button starts hidden, so its showing and hiding after that come from the
        // zone's enter and leave handling.
        island.Btn_XiaoHai.gameObject.SetActive(false);
        Enter(island);
        Click(island.Btn_XiaoHai);
        Assert.True(Shown(island.The_panel));
        Assert.Equal(1, PlayerPrefs.GetInt("Task_Feather_I01_X"));
        Click(island.The_panel_Close);
        Leave(island);
        Assert.False(Shown(island.The_panel) || Shown(island.Btn_XiaoHai));

        Load(Scenes.MainMap);
        Assert.True(Find<TaskMainMap>("TaskMainMap").btn_05_Enable.activeSelf);

        CactusCollDesert desert = null;
        Open("Test/Desert", () => desert = Script<CactusCollDesert>());
        Enter(desert);
        Click(desert.Btn_XiaoHai);
        Assert.Equal(2, PlayerPrefs.GetInt("Task_Feather_I01_X"));
        Open("Test/Island", () => island = Script<CactusCollIsland>());
        Enter(island);
        Click(island.Btn_XiaoHai);
        Assert.Equal(2, PlayerPrefs.GetInt("Task_Feather_I01_X"));
    }

    [Fact]
    public void J23_Rainforest02ShowsItsTaskState()
    {
        TaskRain02 task = null;
        Open("Test/Rain02", () => task = Script<TaskRain02>());
        // With Task_Feather_R02_01 at 0 the bird is dark and the cure range is shown. Setting it
        // to 1 and rebuilding the scene shows the healed bird and the final wind instead.
        Assert.Equal("任务进度：未完成", task.Task01Text.text);
        Assert.True(Shown(task.Bird_Dark) && Shown(task.Cure_Range) && Shown(task.Icon_Task));
        Assert.False(Shown(task.Bird_Normal) || Shown(task.Wind_Final));

        PlayerPrefs.SetInt("Task_Feather_R02_01", 1);
        Open("Test/Rain02", () => task = Script<TaskRain02>());
        Assert.Equal("任务进度：已完成", task.Task01Text.text);
        Assert.True(Shown(task.Bird_Normal) && Shown(task.Wind_Final));
        Assert.False(Shown(task.Bird_Dark) || Shown(task.Cure_Range));
    }

    [Fact]
    public void J44_TheCureSkinWornInTheBirdsRangeHealsTheBird()
    {
        // Only skin 2 is listed in S_Skin_Feather_Off. Later the test clicks the skin panel's
        // button to wear a skin.
        PlayerPrefs.SetString("S_Skin_Feather_Off", "[2]");
        IconSkin skins = null;
        TaskRain02 task = null;
        RainBirdCure02 range = null;
        Action build = () =>
        {
            skins = HudTests.SkinPanel();
            task = Script<TaskRain02>("SkinRangeRain02");
            task.gameObject.tag = "SkinRangeRain02";
            // The cure button starts hidden. The range shows it only while the player is inside
            // with the skin worn.
            task.btn_Cure.gameObject.SetActive(false);
            range = task.Cure_Range.AddComponent<RainBirdCure02>();
            (range.btn_Cure, range.Bird_Dark, range.Bird_Normal, range.Wind_Final, range.TaskText) =
                (task.btn_Cure, task.Bird_Dark, task.Bird_Normal, task.Wind_Final, task.Task01Text);
            EngineHost.Fill(range).theSound.AddComponent<AudioSource>();
            range.cure_Effect.SetActive(false);
        };
        Open("Test/Rain02", build);
        Enter(range);
        Assert.False(Shown(task.btn_Cure));

        Click(skins.iconSkin);
        Click(skins.panel_Skin.GetComponent<PanelSkin>().theButton);
        // The button appears without re-entering, so the range reacts to the skin change while the
        // player is already inside. Leaving hides it again.
        Assert.True(Shown(task.btn_Cure));
        Leave(range);
        Assert.False(Shown(task.btn_Cure));

        Enter(range);
        // Curing swaps the dark bird for the normal one, plays the sound and sets R02_01 to 1.
        // After about two seconds the effect and the range hide.
        Click(task.btn_Cure);
        Assert.True(Shown(task.Bird_Normal) && Shown(task.Wind_Final) && range.theSound.GetComponent<AudioSource>().isPlaying);
        Assert.False(Shown(task.Bird_Dark) || Shown(task.btn_Cure));
        Assert.Equal(1, PlayerPrefs.GetInt("Task_Feather_R02_01"));
        EngineHost.Run(2.1f);
        Assert.False(Shown(range.cure_Effect) || Shown(task.Cure_Range));

        // Rebuilding the scene shows that the saved R02_01 value gives the finished progress text.
        Open("Test/Rain02", build);
        Assert.Equal("任务进度：已完成", task.Task01Text.text);
    }

    [Fact]
    public void J24_ThreeRainPiecesSummonShenLuWhoGivesTheCureSkin()
    {
        // The bag starts with two item 21 pieces and one item 11. Entering the summon zone with
        // only two shows no button. Picking the third raises the count to 3 and records its id
        // under S_BagRecord_Feather.
        PlayerPrefs.SetString("S_Bag_Feather", "[[21,2],[11,1]]");
        GetRainTime piece = null;
        ShowShenLu summon = null;
        Open("Test/Rain03", () =>
        {
            piece = Script<GetRainTime>();
            piece.recordId = "R03_t3";
            summon = Script<ShowShenLu>();
            summon.btn_Show_Shenlu.gameObject.SetActive(false);
            summon.Shenlu.SetActive(false);
        });
        Enter(summon);
        Assert.False(Shown(summon.btn_Show_Shenlu));
        Enter(piece);
        Assert.Equal("[[21,3],[11,1]]", Bag);
        Assert.Equal(new[] { "R03_t3" }, Json<List<string>>("S_BagRecord_Feather"));
        Assert.False(Shown(piece));
        Enter(summon);
        Assert.True(Shown(summon.btn_Show_Shenlu));
        // Summoning removes the whole item 21 entry, keeping item 11, and sets R03_01 to 1.
        Click(summon.btn_Show_Shenlu);
        Assert.True(Shown(summon.Shenlu) && Shown(summon.TheTips));
        Assert.Equal(1, PlayerPrefs.GetInt("Task_Feather_R03_01"));
        Assert.Equal("[[11,1]]", Bag);
        // Assert.False on a Unity object uses its overloaded bool, which is false once the object
        // is destroyed. This shows the summon script removed itself.
        Assert.False(summon);

        // The second part reuses the saved R03_01 of 1, so the rebuilt task shows the summoned
        // character and the skin range and hides the circle.
        PlayerPrefs.SetString("S_Skin_Feather_Off", "[1]");
        GetSkinCure skin = null;
        TaskRain03 task = null;
        Open("Test/Rain03", () => { skin = Script<GetSkinCure>(); task = Script<TaskRain03>(); });
        Assert.True(Shown(task.ShenLu) && Shown(task.ShenLu_Skin_Range));
        Assert.False(Shown(task.ShenLu_Zhaohuan_Quan));
        Assert.Equal("任务进度：未完成", task.Task01Text.text);
        Enter(skin);
        // Picking up the skin puts 2 in front of the existing 1, giving [2, 1]. It also sets
        // R03_02 to 1 and writes the finished text to its task label.
        Assert.Equal(new[] { 2, 1 }, Json<List<int>>("S_Skin_Feather_Off"));
        Assert.Equal(1, PlayerPrefs.GetInt("Task_Feather_R03_02"));
        Assert.Equal("任务进度：已完成", skin.taskText.text);
        Assert.False(Shown(skin));

        // Once R03_02 is saved, the rebuilt task hides the skin range.
        Open("Test/Rain03", () => task = Script<TaskRain03>());
        Assert.Equal("任务进度：已完成", task.Task01Text.text);
        Assert.False(Shown(task.ShenLu_Skin_Range));
    }

    [Fact]
    public void J24_BeforeTheSummonShenLuIsHiddenAndItsCircleShown()
    {
        TaskRain03 task = null;
        // On a fresh save both Rain03 counters read 0: the character stays hidden and the
        // summoning circle is shown.
        Open("Test/Rain03", () => task = Script<TaskRain03>());
        Assert.False(Shown(task.ShenLu));
        Assert.True(Shown(task.ShenLu_Zhaohuan_Quan));
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("Task_Feather_R03_01"), PlayerPrefs.GetInt("Task_Feather_R03_02")));
    }

    [Fact]
    public void J25_TheStar01PortalOpensWithItem11()
    {
        PortalRange range = null;
        TaskStar01 task = null;
        Open("Test/Star01", () =>
        {
            range = Script<PortalRange>();
            task = new GameObject("TaskStar01").AddComponent<TaskStar01>();
            (task.Portal_Range, task.Btn_Open_Portal) = (range.gameObject, range.Button_Open_Portal.AddComponent<Button>());
            EngineHost.Fill(task).SoundOpenPortal.AddComponent<AudioSource>();
            task.OpenPortalTips.AddComponent<MyTips>();
        });
        // This progress text has a space after the colon, unlike the Island and Rain texts, and
        // the assertions compare it exactly.
        Assert.Equal("任务进度： 未完成", task.Task01Text.text);
        Assert.False(Shown(task.PortObj));
        // Without item 11 in the bag, entering the range does not show the open button.
        Enter(range);
        Assert.False(Shown(range.Button_Open_Portal));

        PlayerPrefs.SetString("S_Bag_Feather", "[[11,1],[21,1]]");
        Enter(range);
        // Opening the portal removes item 11, keeps item 21 and sets S01_01 to 1. It shows the
        // portal and tips and hides the range and button.
        Click(task.Btn_Open_Portal);
        Assert.Equal(1, PlayerPrefs.GetInt("Task_Feather_S01_01"));
        Assert.Equal("[[21,1]]", Bag);
        Assert.True(Shown(task.PortObj) && Shown(task.OpenPortalTips));
        Assert.False(Shown(range) || Shown(task.Btn_Open_Portal));

        // Reloading the scene and running a frame makes the task read S01_01 = 1 and show the
        // finished text and the open portal.
        Load("Test/Star01");
        EngineHost.Frame();
        task = Find<TaskStar01>("TaskStar01");
        Assert.Equal("任务进度： 已完成", task.Task01Text.text);
        Assert.True(Shown(task.PortObj));
    }

    [Fact]
    public void J26_UsingTheDewSendsBaiToTheLovePoint()
    {
        PlayerPrefs.SetString("S_Bag_Feather", "[[12,1]]");
        TaskStar02 task = null;
        BaiLovePoint love = null;
        Action build = () =>
        {
            task = new GameObject("TaskStar02").AddComponent<TaskStar02>();
            task.Bai_Obj = new GameObject("Bai") { tag = "Bai" };
            task.Bai_Obj.AddComponent<CharacterController>();
            task.Bai_Obj.AddComponent<Animator>();
            var run = task.Bai_Obj.AddComponent<BaiRun>();
            love = new GameObject("BaiLovePoint").AddComponent<BaiLovePoint>();
            // The love point sits 3 units along z from the origin, so the distance Bai covers can
            // be measured on z.
            love.transform.position = new Vector3(0, 0, 3);
            run.love_point = love.gameObject;
            EngineHost.Fill(task).Sound_Use_JFYL.AddComponent<AudioSource>();
            (love.Jin_Feng_Obj, love.Sparks_Green, love.Sparks_Love) = (task.JinFeng, task.Spark_Green, task.Spark_Love);
            task.JinFeng.SetActive(false);
        };
        Open("Test/Star02", build);
        Assert.True(Shown(task.Bai_First) && Shown(task.Spark_Green) && Shown(task.TimeObj));
        Assert.False(Shown(task.Bai_Love) || Shown(task.Spark_Love));

        // Using the dew removes the only item 12 (the bag becomes "[]"), sets S02_01 to 1, shows
        // JinFeng and sets the animator's Run integer to 1.
        Click(task.Button_Use_JFYL);
        Assert.Equal(1, PlayerPrefs.GetInt("Task_Feather_S02_01"));
        Assert.Equal("[]", Bag);
        Assert.True(Shown(task.JinFeng));
        var animator = task.Bai_Obj.GetComponent<Animator>();
        Assert.Equal(1, animator.GetInteger("Run"));
        EngineHost.Run(1f);
        // After one second, z lies between 1.4 and 1.6, about 1.5 units per second toward z = 3.
        Assert.InRange(task.Bai_Obj.transform.position.z, 1.4f, 1.6f);

        // Bai's own object is passed as the one entering, so the love point reacts to Bai rather
        // than the player.
        Enter(love, task.Bai_Obj);
        Assert.Equal(0, animator.GetInteger("Run"));
        // On arrival Run returns to 0, y is set to 2.537 exactly and the green sparks give way to
        // the love sparks.
        Assert.Equal(2.537f, task.Bai_Obj.transform.position.y);
        Assert.False(Shown(task.JinFeng) || Shown(task.Spark_Green));
        Assert.True(Shown(task.Spark_Love));
        float stoppedAt = task.Bai_Obj.transform.position.z;
        EngineHost.Run(0.5f);
        // z does not change over the next half second, so the run has stopped.
        Assert.Equal(stoppedAt, task.Bai_Obj.transform.position.z);

        Open("Test/Star02", build);
        // A rebuilt scene with S02_01 = 1 starts directly in the finished state.
        Assert.Equal("任务进度： 已完成", task.Task01Text.text);
        Assert.True(Shown(task.Bai_Love) && Shown(task.Lan_Love) && Shown(task.Spark_Love));
        Assert.False(Shown(task.Bai_First) || Shown(task.Spark_Green));
    }

    /// <summary>
    /// The three rows: holding item 11 hides the piece; S01_01 = 1 hides it even without item 11;
    /// holding only item 21 with S01_01 = 0 shows it.
    /// </summary>
    [Theory]
    [InlineData("[[11,1]]", 0, false)]
    [InlineData("[[12,1]]", 1, false)]
    [InlineData("[[21,1]]", 0, true)]
    public void J26_TheTimePieceShowsOnlyWhileStar01IsOpenAndItem11IsMissing(string bag, int star01, bool shown)
    {
        PlayerPrefs.SetString("S_Bag_Feather", bag);
        PlayerPrefs.SetInt("Task_Feather_S01_01", star01);
        TaskStar02 task = null;
        Open("Test/Star02", () => task = Script<TaskStar02>());
        Assert.Equal(shown, Shown(task.TimeObj));
    }

    [Fact]
    public void J27_Star03AndStar04ShowTheirPickupsOnlyWhileNotOwned()
    {
        TaskStar03 star03 = null;
        TaskStar04 star04 = null;
        Action build = () => { star03 = Script<TaskStar03>(); star04 = Script<TaskStar04>(); };
        Open("Test/Star", build);
        // On a fresh save both pickups are shown.
        Assert.True(Shown(star03.JinFenYuLu) && Shown(star04.Skin_JQRM));

        // With item 12 in the bag and skin 1 in the off list, both pickups hide.
        PlayerPrefs.SetString("S_Bag_Feather", "[[12,1]]");
        PlayerPrefs.SetString("S_Skin_Feather_Off", "[2,1]");
        Open("Test/Star", build);
        Assert.False(Shown(star03.JinFenYuLu) || Shown(star04.Skin_JQRM));

        // With skin 1 removed from the off list, S_Skin_Feather_On_02 decides instead: 1 keeps the
        // Star04 skin hidden and 2 shows it.
        PlayerPrefs.SetString("S_Skin_Feather_Off", "[2]");
        PlayerPrefs.SetInt("S_Skin_Feather_On_02", 1);
        Open("Test/Star", build);
        Assert.False(Shown(star04.Skin_JQRM));
        PlayerPrefs.SetInt("S_Skin_Feather_On_02", 2);
        Open("Test/Star", build);
        Assert.True(Shown(star04.Skin_JQRM));
    }
}
