/*
 * Drives the start screen the way a player would, using the test engine host: StartSpiritWorld
 * boots the start scene, Click presses a button, and EngineHost.Run advances simulated time so the
 * transition scene can finish loading. Each test checks the PlayerPrefs keys the game wrote, with
 * JSON values read back through Json<T>, then the active scene and which UI objects are shown.
 * NextScenesName holds the scene that the transition scene opens next, so it is checked right
 * after the click, and the active scene is checked again once time has run.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J01 start the game, J02 create a spirit, J33 start or resume cure mode.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void J01_StartOnAFreshInstallReachesChooseSpiritThroughTheTransition()
    {
        // A fresh install has no saved spirit, so the start button must lead to the spirit choice.
        StartSpiritWorld();
        Click(Find<Button>("StartGameBtn"));
        Assert.Equal(Scenes.ChooseSpirit, PlayerPrefs.GetString("NextScenesName"));
        Assert.Equal(Scenes.Transition, ActiveScene);

        // After one simulated second the scene is still loading and the progress bar is partly
        // filled, between 0.3 and 0.99. After a second more, the target scene is active. Loading
        // therefore takes between one and two seconds of simulated time.
        EngineHost.Run(1f);
        var bar = Find<UltimateStatusBar>("progressBar");
        Assert.Equal(Scenes.Transition, ActiveScene);
        Assert.InRange(bar.fillAmount, 0.3f, 0.99f);

        EngineHost.Run(1f);
        Assert.Equal(Scenes.ChooseSpirit, ActiveScene);
        var choose = Find<ChooseSpirit>("ChooseSpirit");
        // The three name labels are read in Feather, Snow, Clover order and compared as one array,
        // so the order matters as well as the text.
        Assert.Equal(new[] { "幻羽精灵", "冰雪精灵", "生命精灵" }, new[] { choose.Name_Feather.text, choose.Name_Snow.text, choose.Name_Clover.text });
        // With no saved spirit, every slot offers only its "New" button and no "Old" button is
        // shown.
        Assert.True(Shown(choose.Button_New_Feather) && Shown(choose.Button_New_Snow) && Shown(choose.Button_New_Clover));
        Assert.False(Shown(choose.Button_Old_Feather) || Shown(choose.Button_Old_Snow) || Shown(choose.Button_Old_Clover));
    }

    [Fact]
    public void J02_CreateASpiritSavesItAndArrivesOnTheMainMap()
    {
        StartSpiritWorld();
        Load(Scenes.ChooseSpirit);
        var choose = Find<ChooseSpirit>("ChooseSpirit");
        Click(choose.Button_New_Feather);
        Assert.True(Shown(choose.Panel_NickName));

        // The three nicknames are empty text, seven Latin letters, and one with a punctuation
        // mark. Each is rejected: the tip appears and neither the info key nor the position key is
        // written.
        foreach (string invalid in new[] { "", "abcdefg", "小羽!" })
        {
            choose.NickNameInputText.text = invalid;
            Click(choose.Button_NickName_ok);
            Assert.True(Shown(choose.NickNameTips));
            Assert.False(PlayerPrefs.HasKey("S_Info_Feather"));
            Assert.False(PlayerPrefs.HasKey("CP_Feather"));
        }
        // The tip hides itself after about two seconds, and 2.1 s is just past that.
        EngineHost.Run(2.1f);
        Assert.False(Shown(choose.NickNameTips));

        // The accepted name is six characters mixing Latin letters, CJK characters and digits.
        choose.NickNameInputText.text = "Ab小羽12";
        Click(choose.Button_NickName_ok);
        var info = Json<SpiritInfo>("S_Info_Feather");
        // Choosing Feather stores SpiritType 0 and sets CurrentSpiritIndex to 0. A new spirit
        // starts with no experience and no unlocked maps.
        Assert.Equal(("Ab小羽12", 0, 0), (info.SpiritName, info.SpiritType, info.SpiritExp));
        Assert.Empty(info.SpiritMaps);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentSpiritIndex"));
        var cp = Json<CurrentPosition>("CP_Feather");
        // A new spirit starts on the main map at (9, 5.5, 0), and its return position names the
        // same scene.
        Assert.Equal((Scenes.MainMap, 9f, 5.5f, 0f), (cp.scene, cp.poX, cp.poY, cp.poZ));
        Assert.Equal(Scenes.MainMap, Json<ReturnCityPosition>("RP_Feather").scene);
        Assert.Equal(Scenes.MainMap, PlayerPrefs.GetString("NextScenesName"));
        // Exactly one Feather model is instantiated while the transition runs.
        Assert.Equal(new[] { "Feather01(Clone)" }, Models());
        Assert.Equal(Scenes.Transition, ActiveScene);

        // Once the main map loads, the player stands at the saved CP_Feather position.
        EngineHost.Run(2.5f);
        Assert.Equal(Scenes.MainMap, ActiveScene);
        Vector3 at = Scenes.Player.transform.position;
        Assert.Equal((9f, 5.5f, 0f), (at.x, at.y, at.z));
    }

    [Fact]
    public void J33_CureModeStartsAtMap01AndResumesTheSavedScene()
    {
        StartSpiritWorld();
        Click(Find<Button>("StartCureBtn"));
        // Starting cure mode sets CureEnergy to 6 and points both cure positions at CureMap01. It
        // loads through the cure transition scene, not the normal one.
        Assert.Equal(6f, PlayerPrefs.GetFloat("CureEnergy"));
        Assert.Equal(Scenes.CureMap01, Json<CurrentPosition>("CP_Cure").scene);
        Assert.Equal(Scenes.CureMap01, Json<ReturnCityPosition>("RP_Cure").scene);
        Assert.Equal(Scenes.CureTransition, ActiveScene);
        EngineHost.Run(3f);
        Assert.Equal(Scenes.CureMap01, ActiveScene);
        // After about three seconds, the player tagged "Player" is placed at the fixed CureMap01
        // spawn point (-0.61, 2.015, -7.77).
        Vector3 at = GameObject.FindWithTag("Player").transform.position;
        Assert.Equal((-0.61f, 2.015f, -7.77f), (at.x, at.y, at.z));

        // The second half simulates an existing cure save with energy 2 and a Map02 position.
        // Map02 is registered with a player rig so that it can load. Pressing start again must
        // resume Map02 and leave CureEnergy at 2 rather than resetting it to 6.
        PlayerPrefs.SetFloat("CureEnergy", 2);
        PlayerPrefs.SetString("CP_Cure", Newtonsoft.Json.JsonConvert.SerializeObject(new CurrentPosition("Cure_Assets/Scenes/Map02/Map02", 1, 0, 1, 0, 0)));
        EngineHost.RegisterScene("Cure_Assets/Scenes/Map02/Map02", () => Scenes.CurePlayerRig());
        StartSpiritWorld();
        Click(Find<Button>("StartCureBtn"));
        EngineHost.Run(3f);
        Assert.Equal("Cure_Assets/Scenes/Map02/Map02", ActiveScene);
        Assert.Equal(2f, PlayerPrefs.GetFloat("CureEnergy"));
    }
}
