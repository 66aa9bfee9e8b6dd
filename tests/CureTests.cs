using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J35-J42 the eight cure maps, J43 the cure settings.</summary>
public class CureTests : GameTest
{
    const string Maps = "Cure_Assets/Scenes/";

    public CureTests()
    {
        for (int n = 2; n <= 8; n++) EngineHost.RegisterScene(Maps + "Map0" + n + "/Map0" + n, () => { });
    }

    static float Energy => PlayerPrefs.GetFloat("CureEnergy");

    static GameObject CurePlayer => GameObject.FindWithTag("Player");

    static dynamic OpenMap<TMap>(string scene, float energy, Action<TMap> extra = null) where TMap : MonoBehaviour
    {
        PlayerPrefs.SetFloat("CureEnergy", energy);
        PlayerPrefs.SetString("CP_Cure", JsonConvert.SerializeObject(new CurrentPosition(scene, 1, 2, 3, 40, 50)));
        TMap map = null;
        Open(scene, () => { map = Scenes.CureMap<TMap>(); extra?.Invoke(map); });
        Vector3 at = CurePlayer.transform.position;
        Assert.Equal((1f, 2f, 3f), (at.x, at.y, at.z));
        Assert.Equal(40f, CurePlayer.transform.eulerAngles.y, 2);
        Assert.Equal(50f, Camera.main.transform.eulerAngles.y, 2);
        return map;
    }

    static TColl Tree<TColl>(object map, string index) where TColl : MonoBehaviour
    {
        var tree = new GameObject(typeof(TColl).Name + index).AddComponent<TColl>();
        typeof(TColl).GetField("cureBtn").SetValue(tree, Scenes.Field<Button>(map, "cureBtn"));
        typeof(TColl).GetField("sceneMess").SetValue(tree, ((Component)map).gameObject);
        (typeof(TColl).GetField("treeIndex") ?? typeof(TColl).GetField("cureIndex")).SetValue(tree, index);
        return tree;
    }

    static void AssertRefillsEvery(dynamic map, float seconds)
    {
        float start = Energy;
        EngineHost.Run(seconds - 0.1f);
        Assert.Equal(start, Energy);
        EngineHost.Run(0.2f);
        Assert.Equal(start + 1, Energy);
        Assert.Equal((start + 1) / 6, (float)map.EnergyBar.fillAmount, 3);
    }

    static bool Staff => CurePlayer.GetComponent<CurePlayer>().staffEffect.activeSelf;

    static void AssertCured(dynamic map, string n, string saved)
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
        Assert.Equal("1", PlayerPrefs.GetString("Cure_MapMess01"));
        Assert.False(Shown(map.Off01));
        Assert.True(Shown(map.Panel_First_Cure));
        AssertCured(map, "1", "1");
        Click(map.Btn_First_Cure);

        AssertNpc(map, Find<CureNpc01>("CureNpc01"));
        AssertDelivery(map, Find<CureDeColl01>("CureDeColl01"), "1 / 6", false);

        PlayerPrefs.SetString("Cure_MapMess01", "123456");
        Load(Scenes.CureMap01);
        map = Find<CureMap01>("CureMap01");
        Assert.False(Shown(map.Panel_First));
        Assert.True(Shown(map.On06) && !Shown(map.Off03));
        Enter(Find<CureDeColl01>("CureDeColl01"));
        AssertTravelsTo(map, Maps + "Map02/Map02", 6.33f, 2.63f, -37.82f, -116f);
    }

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
        delivery.GetType().GetField("Btn_Delivery").SetValue(delivery, map.deliveryBtn);
        npc.GetType().GetField("btn_Npc").SetValue(npc, map.NPCBtn);

        Enter(tree);
        Assert.False(Shown(map.cureBtn));
        AssertRefillsEvery(map, refill);
        Assert.True(Shown(map.cureBtn) && Staff);
        Click(map.cureBtn);
        Assert.Equal("3", PlayerPrefs.GetString("Cure_MapMess0" + n));
        AssertCured(map, "3", "3");
        Leave(tree);
        Assert.Equal("0", (string)map.treeIndex);

        AssertNpc(map, npc);
        AssertDelivery(map, delivery, "1 / 6", false);
        PlayerPrefs.SetString("Cure_MapMess0" + n, "135246");
        Enter(delivery);
        AssertTravelsTo(map, Maps + "Map0" + (n + 1) + "/Map0" + (n + 1), x, y, z, yaw);
    }
}
