/*
 * Exercises the cure maps Map01 to Map08 and the cure settings through the test host. Each test
 * first seeds PlayerPrefs: the CureEnergy float, a CurrentPosition as JSON under CP_Cure, and
 * per-map progress strings under Cure_MapMessNN. It then opens or loads the scene, attaches tree,
 * delivery and NPC components wired by reflection to the map's buttons, and drives them with
 * Enter, Leave, Click and EngineHost.Run. The static helpers hold the shared checks: the spawn,
 * the refill timer, the healed state, the delivery panel and the saved hand-off to the next map.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J35-J42 the eight cure maps, J43 the cure settings.</summary>
public class CureTests : GameTest
{
    /// <summary>
    /// Map n lives at Maps + "Map0n/Map0n", for example Cure_Assets/Scenes/Map03/Map03.
    /// </summary>
    const string Maps = "Cure_Assets/Scenes/";

    public CureTests()
    {
        // xUnit makes a new instance per test, so Map02 to Map08 are registered before every test,
        // with builders that add nothing; a trip to one can be checked through ActiveScene alone.
        // Map01 is reached through Scenes.CureMap01 instead.
        for (int n = 2; n <= 8; n++) EngineHost.RegisterScene(Maps + "Map0" + n + "/Map0" + n, () => { });
    }

    static float Energy => PlayerPrefs.GetFloat("CureEnergy");

    static GameObject CurePlayer => GameObject.FindWithTag("Player");

    /// <summary>
    /// Saves the energy and a spawn with the player at (1, 2, 3), player yaw 40 and camera yaw 50.
    /// It opens the scene with a builder that makes the map through Scenes.CureMap and then runs
    /// extra, and asserts that the spawn was applied. The result is dynamic, so tests can reach any
    /// map's fields by name.
    /// </summary>
    static dynamic OpenMap<TMap>(string scene, float energy, Action<TMap> extra = null) where TMap : MonoBehaviour
    {
        PlayerPrefs.SetFloat("CureEnergy", energy);
        PlayerPrefs.SetString("CP_Cure", JsonConvert.SerializeObject(new CurrentPosition(scene, 1, 2, 3, 40, 50)));
        TMap map = null;
        Open(scene, () => { map = Scenes.CureMap<TMap>(); extra?.Invoke(map); });
        Vector3 at = CurePlayer.transform.position;
        Assert.Equal((1f, 2f, 3f), (at.x, at.y, at.z));
        // Yaws are compared to two decimals because eulerAngles is read back from a quaternion.
        Assert.Equal(40f, CurePlayer.transform.eulerAngles.y, 2);
        Assert.Equal(50f, Camera.main.transform.eulerAngles.y, 2);
        return map;
    }

    /// <summary>
    /// Builds a stand-alone tree named after its type and index (CureColl02 with "3" becomes
    /// CureColl023). It sets by reflection the map's cureBtn, the map's GameObject as sceneMess,
    /// and the index in treeIndex. Where no treeIndex field exists, GetField returns null and the
    /// ?? falls back to cureIndex.
    /// </summary>
    static TColl Tree<TColl>(object map, string index) where TColl : MonoBehaviour
    {
        var tree = new GameObject(typeof(TColl).Name + index).AddComponent<TColl>();
        typeof(TColl).GetField("cureBtn").SetValue(tree, Scenes.Field<Button>(map, "cureBtn"));
        typeof(TColl).GetField("sceneMess").SetValue(tree, ((Component)map).gameObject);
        (typeof(TColl).GetField("treeIndex") ?? typeof(TColl).GetField("cureIndex")).SetValue(tree, index);
        return tree;
    }

    /// <summary>
    /// Checks the refill exactly: there is no change 0.1 s before the period ends and one unit more
    /// 0.1 s after it, with the bar at energy / 6. For example, starting at 4 with a 3 s period,
    /// energy reads 4 at 2.9 s, 5 at 3.1 s, and the bar reads 0.833.
    /// </summary>
    static void AssertRefillsEvery(dynamic map, float seconds)
    {
        float start = Energy;
        EngineHost.Run(seconds - 0.1f);
        Assert.Equal(start, Energy);
        EngineHost.Run(0.2f);
        Assert.Equal(start + 1, Energy);
        Assert.Equal((start + 1) / 6, (float)map.EnergyBar.fillAmount, 3);
    }

    /// <summary>
    /// The tests expect this on once energy reaches 6 and off after a cure.
    /// </summary>
    static bool Staff => CurePlayer.GetComponent<CurePlayer>().staffEffect.activeSelf;

    /// <summary>
    /// n is one digit appended to field names ("3" checks On03 and Effect03). This advances time by
    /// 2.05 s, so callers continue from there.
    /// </summary>
    static void AssertCured(dynamic map, string n)
    {
        Assert.True(Shown((GameObject)Scenes.Field<GameObject>(map, "On0" + n)));
        Assert.True(Shown((GameObject)Scenes.Field<GameObject>(map, "Effect0" + n)));
        Assert.True(map.theSound.GetComponent<AudioSource>().isPlaying);
        Assert.Equal((0f, 0f, false), (Energy, (float)map.EnergyBar.fillAmount, Staff));
        Assert.False(Shown(map.cureBtn));
        Assert.Equal(2, CurePlayer.GetComponent<Animator>().GetInteger("cureState"));
        EngineHost.Run(2.05f);
        Assert.False(Shown((GameObject)Scenes.Field<GameObject>(map, "Effect0" + n)));
    }

    /// <summary>
    /// Exactly one of btn_enabel and btn_disable must show, matching open. Closing the panel and
    /// leaving must hide deliveryBtn again, so the next check starts outside the zone.
    /// </summary>
    static void AssertDelivery(dynamic map, Component zone, string progress, bool open)
    {
        Enter(zone);
        Click(map.deliveryBtn);
        Assert.Equal("任务进度：" + progress, map.text_progress.text);
        Assert.Equal(open, Shown(map.btn_enabel));
        Assert.Equal(!open, Shown(map.btn_disable));
        Click(map.panel_delivery_close);
        Leave(zone);
        Assert.False(Shown(map.deliveryBtn));
    }

    /// <summary>
    /// The caller must already be inside the delivery zone. A first pass cancels and checks that
    /// the confirm panel closed. The second pass confirms and expects CP_Cure, RP_Cure and
    /// NextScenesName to name the next scene, with one yaw for both player and camera, and that
    /// scene active 3 s later.
    /// </summary>
    static void AssertTravelsTo(dynamic map, string next, float x, float y, float z, float yaw)
    {
        Click(map.deliveryBtn);
        Click(map.btn_enabel);
        Click(map.btn_cancel);
        Assert.False(Shown(map.panel_delivery_Confirm));
        Click(map.deliveryBtn);
        Click(map.btn_enabel);
        map.btn_OK.onClick.Invoke();
        var cp = Json<CurrentPosition>("CP_Cure");
        var rp = Json<ReturnCityPosition>("RP_Cure");
        Assert.Equal((next, x, y, z, yaw, yaw), (cp.scene, cp.poX, cp.poY, cp.poZ, cp.roY, cp.cameraY));
        Assert.Equal((next, x, yaw), (rp.scene, rp.poX, rp.roY));
        Assert.Equal(next, PlayerPrefs.GetString("NextScenesName"));
        EngineHost.Run(3f);
        Assert.Equal(next, ActiveScene);
    }

    static void AssertNpc(dynamic map, Component npc)
    {
        Enter(npc);
        Click(map.NPCBtn);
        Assert.True(Shown(map.panel_NPC));
        Click(map.NPCBtnClose);
        Leave(npc);
        Assert.False(Shown(map.panel_NPC) || Shown(map.NPCBtn));
    }

    [Fact]
    public void J35_Map01HealsItsTreesAndOpensTheWayToMap02()
    {
        // Energy 4 needs two 3 s refills to reach 6 before the cure button shows. Map01 is loaded
        // from its own save because OpenMap expects the spawn (1, 2, 3).
        PlayerPrefs.SetFloat("CureEnergy", 4);
        PlayerPrefs.SetString("CP_Cure", JsonConvert.SerializeObject(new CurrentPosition(Scenes.CureMap01, -0.61f, 2.015f, -7.77f, 12f, 12f)));
        Load(Scenes.CureMap01);
        var map = Find<CureMap01>("CureMap01");
        Assert.True(Shown(map.Panel_First));
        Click(map.Btn_First);
        Assert.False(Shown(map.Panel_First) || Staff);
        Assert.True(Shown(map.Off01) && !Shown(map.On01));

        var tree = Find<CureColl01>("Tree01");
        Enter(tree);
        Assert.False(Shown(map.cureBtn));
        AssertRefillsEvery(map, 3);
        AssertRefillsEvery(map, 3);
        Assert.True(Shown(map.cureBtn) && Staff);
        Click(map.cureBtn);
        // Progress is a string of healed tree digits, so healing tree 1 stores "1".
        Assert.Equal("1", PlayerPrefs.GetString("Cure_MapMess01"));
        Assert.False(Shown(map.Off01));
        Assert.True(Shown(map.Panel_First_Cure));
        AssertCured(map, "1");
        Click(map.Btn_First_Cure);

        AssertNpc(map, Find<CureNpc01>("CureNpc01"));
        AssertDelivery(map, Find<CureDeColl01>("CureDeColl01"), "1 / 6", false);

        // "123456" lists all six trees, so the reload must show them all healed and offer the way
        // to Map02.
        PlayerPrefs.SetString("Cure_MapMess01", "123456");
        Load(Scenes.CureMap01);
        map = Find<CureMap01>("CureMap01");
        Assert.False(Shown(map.Panel_First));
        Assert.True(Shown(map.On06) && !Shown(map.Off03));
        Enter(Find<CureDeColl01>("CureDeColl01"));
        AssertTravelsTo(map, Maps + "Map02/Map02", 6.33f, 2.63f, -37.82f, -116f);
    }

    /// <summary>
    /// Each row is map n, its refill period, and the spawn and yaw written for map n + 1. Map02
    /// refills every 3 s and sends the player to Map03 at (58, 0, -46) with yaw 0. Map07 refills
    /// every 5 s and sends the player to Map08 at (-6, 0.34, 5.5) with yaw 130.
    /// </summary>
    [Theory]
    [InlineData(2, 3f, 58f, 0f, -46f, 0f)]
    [InlineData(7, 5f, -6f, 0.34f, 5.5f, 130f)]
    public void J36_J41_Map02AndMap07HealSixAndLeadOn(int n, float refill, float x, float y, float z, float yaw)
    {
        string scene = Maps + "Map0" + n + "/Map0" + n;
        dynamic map = n == 2 ? OpenMap<CureMap02>(scene, 5) : OpenMap<CureMap07>(scene, 5);
        Component tree = n == 2 ? Tree<CureColl02>(map, "3") : Tree<CureColl07>(map, "3");
        Component delivery = n == 2 ? new GameObject("De").AddComponent<CureDeColl02>() : new GameObject("De").AddComponent<CureDeColl07>();
        Component npc = n == 2 ? new GameObject("Npc").AddComponent<CureNpc02>() : new GameObject("Npc").AddComponent<CureNpc07>();
        // The zones share the map's own deliveryBtn and NPCBtn, which AssertDelivery and AssertNpc
        // then click.
        delivery.GetType().GetField("Btn_Delivery").SetValue(delivery, map.deliveryBtn);
        npc.GetType().GetField("btn_Npc").SetValue(npc, map.NPCBtn);

        Enter(tree);
        Assert.False(Shown(map.cureBtn));
        AssertRefillsEvery(map, refill);
        Assert.True(Shown(map.cureBtn) && Staff);
        Click(map.cureBtn);
        Assert.Equal("3", PlayerPrefs.GetString("Cure_MapMess0" + n));
        AssertCured(map, "3");
        Leave(tree);
        // Leaving the tree resets the map's treeIndex to "0".
        Assert.Equal("0", (string)map.treeIndex);

        AssertNpc(map, npc);
        AssertDelivery(map, delivery, "1 / 6", false);
        // All six digits appear out of order; the way must open regardless of their order.
        PlayerPrefs.SetString("Cure_MapMess0" + n, "135246");
        Enter(delivery);
        AssertTravelsTo(map, Maps + "Map0" + (n + 1) + "/Map0" + (n + 1), x, y, z, yaw);
    }
    /// <summary>
    /// Makes a zone whose one button field, named by buttonField, points at the map's button field
    /// named button.
    /// </summary>
    static T Zone<T>(dynamic map, string buttonField, string button) where T : MonoBehaviour
    {
        var zone = new GameObject(typeof(T).Name).AddComponent<T>();
        typeof(T).GetField(buttonField).SetValue(zone, Scenes.Field<Button>(map, button));
        return zone;
    }

    [Fact]
    public void J37_Map03IsOnlyAPortalToMap04()
    {
        dynamic map = OpenMap<CureMap03>(Maps + "Map03/Map03", 5);
        // Map03 has no trees, yet energy still refills every 5 s and the staff turns on at 6.
        AssertRefillsEvery(map, 5);
        Assert.True(Staff);
        AssertNpc(map, Zone<CureNpc03>(map, "btn_Npc", "NPCBtn"));
        Enter(Zone<CureDeColl03>(map, "Btn_Delivery", "deliveryBtn"));
        // Here deliveryBtn opens the confirm panel directly, with no btn_enabel step.
        Click(map.deliveryBtn);
        Assert.True(Shown(map.panel_delivery_Confirm));
        Click(map.btn_cancel);
        Click(map.deliveryBtn);
        map.btn_OK.onClick.Invoke();
        var cp = Json<CurrentPosition>("CP_Cure");
        Assert.Equal((Maps + "Map04/Map04", -33.7f, 0.479f, 23.3f, 125f), (cp.scene, cp.poX, cp.poY, cp.poZ, cp.cameraY));
        EngineHost.Run(3f);
        Assert.Equal(Maps + "Map04/Map04", ActiveScene);
    }

    [Fact]
    public void J38_Map04HealingLaysFlowerRoadsAndCheckpointsMoveTheStart()
    {
        dynamic map = OpenMap<CureMap04>(Maps + "Map04/Map04", 5);
        Assert.True(Shown(map.Rails_02) && !Shown(map.FlowerRoad02));
        var tree = Tree<CureColl04>(map, "2");
        Enter(tree);
        AssertRefillsEvery(map, 7);
        Click(map.cureBtn);
        Assert.True(Shown(map.FlowerRoad02));
        Assert.False(Shown(map.Rails_02) || Shown(map.Off02));
        AssertCured(map, "2");

        // Entering the checkpoint writes its five values into CP_Cure and RP_Cure but leaves the
        // player in place (x stays 1). Only the next load spawns at x 10.
        var checkpoint = new GameObject("CureMap04CP").AddComponent<CureMap04CP>();
        (checkpoint.poX, checkpoint.poY, checkpoint.poZ, checkpoint.roY, checkpoint.cameraY) = (10, 1, -5, 30, 60);
        Enter(checkpoint);
        var cp = Json<CurrentPosition>("CP_Cure");
        Assert.Equal((Maps + "Map04/Map04", 10f, 1f, -5f, 30f, 60f), (cp.scene, cp.poX, cp.poY, cp.poZ, cp.roY, cp.cameraY));
        Assert.Equal(10f, Json<ReturnCityPosition>("RP_Cure").poX);
        Assert.Equal(1f, CurePlayer.transform.position.x);

        AssertNpc(map, Zone<CureNpc04>(map, "btn_Npc", "NPCBtn"));
        var delivery = Zone<CureDeColl04>(map, "Btn_Delivery", "deliveryBtn");
        AssertDelivery(map, delivery, "1 / 6", false);
        PlayerPrefs.SetString("Cure_MapMess04", "123456");
        Load(Maps + "Map04/Map04");
        map = Find<CureMap04>("CureMap04");
        Assert.Equal(10f, CurePlayer.transform.position.x);
        Assert.True(Shown(map.FlowerRoad05) && Shown(map.On06) && !Shown(map.Rails_01));
        Enter(Zone<CureDeColl04>(map, "Btn_Delivery", "deliveryBtn"));
        AssertTravelsTo(map, Maps + "Map05/Map05", 104.25f, 0.1f, -55.67f, 0f);
    }

    [Fact]
    public void J39_Map05CountsATreeOnlyOnce()
    {
        // Energy 6 is already enough, so the cure can be clicked at once.
        dynamic map = OpenMap<CureMap05>(Maps + "Map05/Map05", 6);
        var tree = Tree<CureColl05>(map, "4");
        Enter(tree);
        Click(map.cureBtn);
        AssertCured(map, "4");
        // Refilling to 5 and reloading lets tree 4 be healed again; the progress must stay "4",
        // not "44".
        PlayerPrefs.SetFloat("CureEnergy", 5);
        Load(Maps + "Map05/Map05");
        map = Find<CureMap05>("CureMap05");
        tree = Tree<CureColl05>(map, "4");
        Assert.True(Shown(map.On04) && !Shown(map.Off04));
        Enter(tree);
        AssertRefillsEvery(map, 5);
        Click(map.cureBtn);
        Assert.Equal("4", PlayerPrefs.GetString("Cure_MapMess05"));

        AssertNpc(map, Zone<CureNpc05>(map, "btn_Npc", "NPCBtn"));
        var delivery = Zone<CureDeColl05>(map, "Btn_Delivery", "deliveryBtn");
        AssertDelivery(map, delivery, "1 / 6", false);
        PlayerPrefs.SetString("Cure_MapMess05", "412356");
        Enter(delivery);
        AssertTravelsTo(map, Maps + "Map06/Map06", -11.5f, 0.1f, -20f, 28f);
    }

    [Fact]
    public void J40_Map06RefillsOnlyInTheHouseAndKeepsTheLatestStage()
    {
        dynamic map = OpenMap<CureMap06>(Maps + "Map06/Map06", 5);
        Assert.True(Shown(map.On00) && !Shown(map.On01));
        // Outside the house there is no refill, so energy stays at 5 after 6 s.
        EngineHost.Run(6f);
        Assert.Equal(5f, Energy);
        var house = new GameObject("Cure06HColl").AddComponent<Cure06HColl>();
        house.sceneMess = ((Component)map).gameObject;
        Enter(house);
        AssertRefillsEvery(map, 5);
        Leave(house);

        var tree = Tree<CureColl06>(map, "2");
        Enter(tree);
        // Map06 keeps one stage digit rather than a list. Healing tree 2 stores "2", shows On02
        // with Effect01 and hides the earlier stages. AssertCured would look for Effect02, so it
        // is not used.
        Click(map.cureBtn);
        Assert.Equal("2", PlayerPrefs.GetString("Cure_MapMess06"));
        Assert.True(Shown(map.On02) && Shown(map.Effect01));
        Assert.False(Shown(map.On00) || Shown(map.On01));
        Assert.Equal(0f, Energy);

        AssertNpc(map, Zone<CureNpc06>(map, "btn_Npc", "NPCBtn"));
        var delivery = Zone<CureDeColl06>(map, "Btn_Delivery", "deliveryBtn");
        // Progress here is the stage over 4, and the way opens only at 4 / 4.
        AssertDelivery(map, delivery, "2 / 4", false);
        PlayerPrefs.SetString("Cure_MapMess06", "4");
        Load(Maps + "Map06/Map06");
        map = Find<CureMap06>("CureMap06");
        Assert.True(Shown(map.On04) && !Shown(map.On02));
        delivery = Zone<CureDeColl06>(map, "Btn_Delivery", "deliveryBtn");
        AssertDelivery(map, delivery, "4 / 4", true);
        Enter(delivery);
        AssertTravelsTo(map, Maps + "Map07/Map07", 9.8f, 0.5f, -25.66f, 90f);
    }

    [Fact]
    public void J42_Map08CollectsTheTimePiecesAndTheFoxThenShowsTheFireworks()
    {
        // Energy 0 with an 8 s period reaches 1 and a bar of 1/6.
        CureMap08 map = OpenMap<CureMap08>(Maps + "Map08/Map08", 0);
        AssertRefillsEvery(map, 8);
        Assert.True(Shown(map.Time03) && Shown(map.fox_Coll_01) && !Shown(map.fox_Coll_02));
        var piece = new GameObject("Time03").AddComponent<CureColl08>();
        (piece.timeIndex, piece.sceneMessage) = ("3", map.gameObject);
        // Entering the same piece twice must record it once, so the progress stays "3".
        Enter(piece);
        Enter(piece);
        Assert.Equal("3", PlayerPrefs.GetString("Cure_MapMess08"));
        Assert.True(map.theSound.GetComponent<AudioSource>().isPlaying);
        Assert.False(Shown(piece));

        var npc = new GameObject("Npc2").AddComponent<CureNpc08>();
        (npc.npcBtn, npc.sceneMess, npc.npcIndex) = (map.NPCBtn, map.gameObject, "2");
        Enter(npc);
        Click(map.NPCBtn);
        Assert.True(Shown(map.panel_NPC_02) && !Shown(map.panel_NPC_01));
        Click(map.NPC_Close_02);
        Leave(npc);
        Assert.Equal("0", map.npcIndex);
        Assert.False(Shown(map.NPCBtn) || Shown(map.panel_NPC_02));

        var fox = new GameObject("Fox").AddComponent<CureNpc08>();
        (fox.npcBtn, fox.sceneMess, fox.npcIndex) = (map.NPCBtn, map.gameObject, "41");
        Enter(fox);
        Click(map.NPCBtn);
        Click(map.NPC_Close_041);
        Click(map.NPCBtn);
        Assert.Equal("36", PlayerPrefs.GetString("Cure_MapMess08"));
        Assert.True(Shown(map.panel_NPC_041) && Shown(map.fox_Coll_02) && !Shown(map.fox_Coll_01));

        var delivery = Zone<CureDeColl08>(map, "Btn_Delivery", "deliveryBtn");
        AssertDelivery(map, delivery, "2 / 6", false);
        // With all six pieces, enabling delivery shows the fireworks instead of travelling.
        PlayerPrefs.SetString("Cure_MapMess08", "361245");
        Load(Maps + "Map08/Map08");
        map = Find<CureMap08>("CureMap08");
        Assert.False(Shown(map.Time01) || Shown(map.Time05) || Shown(map.fox_Coll_01));
        Enter(Zone<CureDeColl08>(map, "Btn_Delivery", "deliveryBtn"));
        Click(map.deliveryBtn);
        Click(map.btn_enabel);
        Assert.True(Shown(map.FireWorks));
        Assert.False(Shown(map.panel_delivery));
    }

    [Fact]
    public void J43_CureSettingsKeepTheQualityReloadRestartAndExit()
    {
        // Quality 3 shows as the Mid toggle, with the other two off.
        PlayerPrefs.SetInt("CureQuality", 3);
        PlayerPrefs.SetFloat("CureEnergy", 2);
        PlayerPrefs.SetString("Cure_MapMess01", "12");
        PlayerPrefs.SetString("Cure_First", "haha");
        PlayerPrefs.SetString("CP_Cure", JsonConvert.SerializeObject(new CurrentPosition(Maps + "Map05/Map05", 1, 2, 3, 0, 0)));
        CureSetting setting = null;
        Open("Test/CureMap", () => setting = Scenes.CureSettings());
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.True(setting.Toggle_Mid.isOn && !setting.Toggle_Low.isOn && !setting.Toggle_Hight.isOn);
        Click(setting.Button_Setting);
        setting.Toggle_Mid.isOn = false;
        setting.Toggle_Low.isOn = true;
        Assert.Equal((2, 2), (QualitySettings.GetQualityLevel(), PlayerPrefs.GetInt("CureQuality")));
        Click(setting.Button_Setting_Exit);
        Assert.True(Application.quitRequested);

        // Help loads the scene saved in CP_Cure, here Map05, 3 s later.
        Click(setting.Button_Setting_Help);
        Assert.Equal(Maps + "Map05/Map05", PlayerPrefs.GetString("NextScenesName"));
        EngineHost.Run(3f);
        Assert.Equal(Maps + "Map05/Map05", ActiveScene);

        Open("Test/CureMap", () => setting = Scenes.CureSettings());
        Assert.True(setting.Toggle_Low.isOn);
        Click(setting.Button_Setting);
        Click(setting.Button_Setting_Restart);
        Assert.True(Shown(setting.Panel_Restart) && !Shown(setting.Panel_setting));
        Click(setting.Restart_Cancel);
        Click(setting.Button_Setting);
        Click(setting.Button_Setting_Restart);
        // After the 3 s switch to Map01, the restart flag is deleted, quality stays 2, energy is
        // back to 6, and Map01 progress is emptied. GetString gives "" for both a cleared value
        // and a deleted key.
        Click(setting.Restart_OK);
        Assert.Equal("1", PlayerPrefs.GetString("Cure_Restart"));
        EngineHost.Run(3f);
        Assert.Equal(Scenes.CureMap01, ActiveScene);
        Assert.False(PlayerPrefs.HasKey("Cure_Restart"));
        Assert.Equal((2, 6f, ""), (PlayerPrefs.GetInt("CureQuality"), Energy, PlayerPrefs.GetString("Cure_MapMess01")));
        Assert.Equal(Scenes.CureMap01, Json<CurrentPosition>("CP_Cure").scene);
        Assert.True(Shown(Find<CureMap01>("CureMap01").Panel_First));
    }
}
