/*
 * Covers resuming a saved spirit, arriving on a map, the persistent global object and the settings
 * panel. Each test saves a spirit with SaveSpirit, loads or opens a scene, then reads back stored
 * JSON, model names and the active scene. Across the cases, the experience values and model names
 * imply stage thresholds at 100, 200 and 300. Arriving on an unseen map adds 5 experience once.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J03 resume a spirit, J04 arrive on a map, J05 the global object, J14 settings.</summary>
public class SpiritWorldTests : GameTest
{
    /// <summary>
    /// This scene path is registered as an empty scene before the resume click, so the transition
    /// has a target to load.
    /// </summary>
    const string Island01 = "Spirits_Assets/Scenes/Maps/Island01/Island01";

    [Fact]
    public void J03_ResumeShowsTheSavedNamePutsOnTheModelAndSkinsAndLoadsTheSavedScene()
    {
        StartSpiritWorld();
        SaveSpirit(0, "小羽", 150, Island01);
        // The slot keys hold skin ids, 2 in slot 01 and 1 in slot 03. The resumed models list
        // Skin_Cure before Skin_JQRM, following that slot order.
        PlayerPrefs.SetInt("S_Skin_Feather_On_01", 2);
        PlayerPrefs.SetInt("S_Skin_Feather_On_03", 1);
        // The index starts at 2, so the assertion after resuming shows it was set to 0 for this
        // spirit.
        PlayerPrefs.SetInt("CurrentSpiritIndex", 2);
        Load(Scenes.ChooseSpirit);
        var choose = Find<ChooseSpirit>("ChooseSpirit");
        Assert.Equal("小羽", choose.Name_Feather.text);
        Assert.True(Shown(choose.Button_Old_Feather));
        Assert.False(Shown(choose.Button_New_Feather));

        EngineHost.RegisterScene(Island01, () => { });
        Click(choose.Button_Old_Feather);
        // 150 experience gives the Feather02 model.
        Assert.Equal(new[] { "Feather02(Clone)", "Skin_Cure(Clone)", "Skin_JQRM(Clone)" }, Models());
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentSpiritIndex"));
        // Resuming goes through the transition scene first, and the saved scene is active after
        // 2.5 seconds.
        Assert.Equal(Scenes.Transition, ActiveScene);
        EngineHost.Run(2.5f);
        Assert.Equal(Island01, ActiveScene);
    }

    [Theory]
    [InlineData(1, 99, "Snow01")]
    [InlineData(1, 200, "Snow03")]
    [InlineData(2, 299, "Clover03")]
    [InlineData(2, 300, "Clover04")]
    public void ModelStageFollowsTheSavedTypeAndExperience(int index, int exp, string model)
    {
        // The cases sit on both sides of the stage boundaries: 99 gives stage 01, 200 gives stage
        // 03, 299 gives stage 03 and 300 gives stage 04.
        StartSpiritWorld();
        SaveSpirit(index, "雪", exp);
        Load(Scenes.ChooseSpirit);
        var choose = Find<ChooseSpirit>("ChooseSpirit");
        Click(index == 1 ? choose.Button_Old_Snow : choose.Button_Old_Clover);
        Assert.Equal(new[] { model + "(Clone)" }, Models());
    }

    [Fact]
    public void J04_SceneStartPlacesThePlayerAndAutosavesAfter5ThenEvery9Seconds()
    {
        StartSpiritWorld();
        SaveSpirit(1, scene: "Test/Desert");
        // Scene start applies the saved position: x 56, y 0.7, z -25.5 and yaw 90.
        PlayerPrefs.SetString("CP_Snow", Newtonsoft.Json.JsonConvert.SerializeObject(new CurrentPosition("Test/Desert", 56, 0.7f, -25.5f, 90, 30)));
        Open("Test/Desert", () => new GameObject("SceneStart").AddComponent<SceneStart>().scene = "Test/Desert");
        Transform player = Scenes.Player.transform;
        Assert.Equal((56f, 0.7f, -25.5f), (player.position.x, player.position.y, player.position.z));
        Assert.Equal(90f, player.eulerAngles.y, 3);

        player.position = new Vector3(1, 2, 3);
        // There is no save by 4.8 seconds, and by 5.1 seconds one save holds the moved position.
        // The camera value is saved as 0 here, not the loaded 30.
        EngineHost.Run(4.8f);
        Assert.Equal(56f, Json<CurrentPosition>("CP_Snow").poX);
        EngineHost.Run(0.3f);
        var saved = Json<CurrentPosition>("CP_Snow");
        Assert.Equal(("Test/Desert", 1f, 2f, 3f, 0f), (saved.scene, saved.poX, saved.poY, saved.poZ, saved.cameraY));

        player.position = new Vector3(4, 2, 3);
        // The next save comes 9 seconds later: not by 13.9 seconds in total, but by 14.2.
        EngineHost.Run(8.8f);
        Assert.Equal(1f, Json<CurrentPosition>("CP_Snow").poX);
        EngineHost.Run(0.3f);
        Assert.Equal(4f, Json<CurrentPosition>("CP_Snow").poX);
    }

    [Fact]
    public void J04_AFirstVisitRecordsTheMapOnceAndItsExperienceGrowsTheModel()
    {
        StartSpiritWorld();
        // The spirit starts with 95 experience and one recorded map. Arriving on map 24 appends
        // that map and adds 5, reaching 100 and switching the model to Feather02.
        SaveSpirit(0, exp: 95, scene: "Test/Island01", maps: 14);
        SceneStartNoUP arrival = null;
        Action build = () =>
        {
            arrival = EngineHost.Fill(new GameObject("SceneStartNoUP").AddComponent<SceneStartNoUP>());
            arrival.mapId = 24;
            arrival.NewMapSound.AddComponent<AudioSource>();
            arrival.TheTips.AddComponent<MyTips>();
            arrival.TheTips.SetActive(false);
        };
        Open("Test/Island01", build);
        Assert.True(arrival.NewMapSound.GetComponent<AudioSource>().isPlaying);
        Assert.True(Shown(arrival.TheTips));
        var info = Json<SpiritInfo>("S_Info_Feather");
        Assert.Equal(new[] { 14, 24 }, info.SpiritMaps);
        Assert.Equal(100, info.SpiritExp);
        Assert.Equal(new[] { "Feather02(Clone)" }, Models());
        EngineHost.Run(2.1f);
        Assert.False(Shown(arrival.TheTips));

        // Loading the same map again must not play the sound, add experience or record the map id
        // a second time.
        Load("Test/Island01");
        Assert.False(arrival.NewMapSound.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(100, Json<SpiritInfo>("S_Info_Feather").SpiritExp);
        Assert.Equal(2, Json<SpiritInfo>("S_Info_Feather").SpiritMaps.Count);
    }

    [Theory]
    [InlineData(100, 5, null)]
    [InlineData(195, 5, "Feather03(Clone)")]
    [InlineData(299, 5, "Feather04(Clone)")]
    [InlineData(90, 150, "Feather03(Clone)")]
    public void SpiritUpgradeSwapsTheModelOnlyOnCrossingAThreshold(int exp, int gain, string model)
    {
        // 100+5 stays within its stage and swaps nothing. 195+5 reaches 200, and 299+5 passes 300.
        // 90+150 crosses two thresholds yet yields only the final stage's model. Experience is
        // always stored as the sum.
        StartSpiritWorld();
        SaveSpirit(0, exp: exp);
        Scenes.Player.GetComponent<SetPlayerPrefab>().SpiritUpgrade(gain);
        EngineHost.Frame();
        Assert.Equal(model == null ? new string[0] : new[] { model }, Models());
        Assert.Equal(exp + gain, Json<SpiritInfo>("S_Info_Feather").SpiritExp);
    }

    [Fact]
    public void J04_Star00ArmsItsPortalTriggerAfterHalfASecond()
    {
        StartSpiritWorld();
        SceneStartStar00 start = null;
        Open("Test/Star00", () =>
        {
            start = EngineHost.Fill(new GameObject("SceneStartStar00").AddComponent<SceneStartStar00>());
            start.portTriggerObj.SetActive(false);
        });
        // The trigger is still off at 0.4 seconds and on by 0.55.
        EngineHost.Run(0.4f);
        Assert.False(Shown(start.portTriggerObj));
        EngineHost.Run(0.15f);
        Assert.True(Shown(start.portTriggerObj));
    }

    [Fact]
    public void J05_TheGlobalObjectSurvivesSceneLoadsAndSetsTheFrameRate()
    {
        StartSpiritWorld();
        Assert.Equal(120, Application.targetFrameRate);
        var startButton = Find<Button>("StartGameBtn");
        Load(Scenes.ChooseSpirit);
        // Assert.False on a UnityEngine.Object uses its bool conversion, which is false once the
        // object is destroyed. This shows the start button went with its scene while the player
        // remained.
        Assert.False(startButton);
        Assert.True(Scenes.Player);
        Assert.True(Shown(Scenes.Player));
        Assert.NotNull(GameObject.FindWithTag("AllGScript"));
    }

    [Fact]
    public void J14_SettingsApplyQualityReturnToTownAndQuit()
    {
        StartSpiritWorld();
        SaveSpirit(1, scene: "Test/Town");
        IconSetting settings = null;
        EngineHost.RegisterScene("Test/Town", () =>
        {
            settings = EngineHost.Fill(new GameObject("IconSetting").AddComponent<IconSetting>());
            settings.thePlayer = Scenes.Player;
            settings.Panel_setting.SetActive(false);
        });
        Open("Test/Portal", () =>
        {
            var pointer = new GameObject("DeliveryPointer").AddComponent<DeliveryPointer>();
            (pointer.Delivery_Scene, pointer.Delivery_Scene_poX, pointer.Delivery_Scene_poZ) = ("Test/Town", 20, 20);
            (pointer.rc_Scene, pointer.rc_poX, pointer.rc_poY, pointer.rc_poZ) = ("Test/Town", 3, 1, -2);
        });
        // Entering the pointer takes the player to the Delivery scene at x 20 after the 2.5 second
        // transition. The rc fields are used later by the help button.
        Enter(Find<DeliveryPointer>("DeliveryPointer"));
        EngineHost.Run(2.5f);
        Assert.Equal("Test/Town", ActiveScene);
        Assert.Equal(20f, Scenes.Player.transform.position.x);

        Click(settings.Button_Setting);
        // Each toggle must apply its quality level and store it under FoxQuality: low 2, mid 3,
        // high 4.
        foreach (var (toggle, level) in new[] { (settings.Toggle_Low, 2), (settings.Toggle_Mid, 3), (settings.Toggle_Hight, 4) })
        {
            toggle.isOn = true;
            Assert.Equal(level, QualitySettings.GetQualityLevel());
            Assert.Equal(level, PlayerPrefs.GetInt("FoxQuality"));
        }

        // The help button moves the player to the rc position 3, 1, -2 and closes the settings
        // panel.
        Click(settings.Button_Setting_Help);
        Vector3 at = Scenes.Player.transform.position;
        Assert.Equal((3f, 1f, -2f), (at.x, at.y, at.z));
        Assert.False(Shown(settings.Panel_setting));

        Click(settings.Button_Setting);
        Click(settings.Button_Setting_Exit);
        Assert.True(Application.quitRequested);
    }
}
