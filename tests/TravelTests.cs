/*
 * Tests travel triggers: buttons, portals and wind zones that either carry the player along a
 * flight direction or save a destination and hand over to the transition scene. The constructor
 * registers each destination as an empty scene so travel can load without real map content.
 * AssertTravelled checks what every travel leaves behind: CP_Feather holds the scene, position and
 * camera Y, RP_Feather holds the same scene and position, NextScenesName names the scene, and the
 * transition scene is active. Zone<T> builds one filled component in a test scene, and Flying
 * samples 0.2 s of motion to tell whether the player is still being carried.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J15 main map travel, J16 portals, J17 wind gusts, J18 wind balls, J19 shuttle, J20 wall.</summary>
public class TravelTests : GameTest
{
    static Vector3 PlayerAt => Scenes.Player.transform.position;

    public TravelTests()
    {
        foreach (string map in new[] { "Island01/Island01", "Final01/Final01", "Desert/Desert", "Star01/Star01", "Star03/Star03", "Star04/Star04", "Rainforest01/Rainforest01" })
            EngineHost.RegisterScene("Spirits_Assets/Scenes/Maps/" + map, () => { });
        EngineHost.RegisterScene("Test/Cave", () => { });
        EngineHost.RegisterScene("Test/Rainforest03", () => { });
    }

    /// <summary>
    /// The return position is compared without a camera value, and it must equal the current
    /// position, so a travel resets the return point to its own arrival.
    /// </summary>
    static void AssertTravelled(string scene, float x, float y, float z, float cameraY)
    {
        var cp = Json<CurrentPosition>("CP_Feather");
        var rp = Json<ReturnCityPosition>("RP_Feather");
        Assert.Equal((scene, x, y, z, cameraY), (cp.scene, cp.poX, cp.poY, cp.poZ, cp.cameraY));
        Assert.Equal((scene, x, y, z), (rp.scene, rp.poX, rp.poY, rp.poZ));
        Assert.Equal(scene, PlayerPrefs.GetString("NextScenesName"));
        Assert.Equal(Scenes.Transition, ActiveScene);
    }

    /// <summary>
    /// The set callback runs inside the scene builder after Fill, so its field values are in place
    /// before the scene starts.
    /// </summary>
    static T Zone<T>(string scene, Action<T> set = null) where T : MonoBehaviour
    {
        T zone = null;
        Open(scene, () =>
        {
            zone = EngineHost.Fill(new GameObject(typeof(T).Name).AddComponent<T>());
            set?.Invoke(zone);
        });
        return zone;
    }

    /// <summary>True while the player keeps closing in on the point horizontally.</summary>
    static bool Flying(Vector3 target)
    {
        // Height is ignored so a pure lift does not count as flying. The horizontal distance must
        // shrink by more than 0.1 in 0.2 s, faster than 0.5 units per second. Example: from 10.0
        // it must drop below 9.9.
        Vector3 flat(Vector3 v) => new Vector3(v.x, 0, v.z);
        float before = Vector3.Distance(flat(PlayerAt), flat(target));
        EngineHost.Run(0.2f);
        return Vector3.Distance(flat(PlayerAt), flat(target)) < before - 0.1f;
    }

    [Fact]
    public void J15_TheMainMapEnablesTravelFromTheSaveAndItsButtonsTravel()
    {
        StartSpiritWorld();
        // Maps 24 and 14, I01_X = 1 and F03_01 = "3" enable buttons 2, 4, 5 and 6 while button 3
        // stays disabled. Each Enable object is active exactly where its Disable twin is not.
        // F03_01 is stored as a string.
        SaveSpirit(0, maps: new[] { 24, 14 });
        PlayerPrefs.SetInt("Task_Feather_I01_X", 1);
        PlayerPrefs.SetString("Task_Feather_F03_01", "3");
        Load(Scenes.MainMap);
        var task = Find<TaskMainMap>("TaskMainMap");
        Assert.Equal(new[] { true, false, true, true, true },
            new[] { task.btn_02_Enable, task.btn_03_Enable, task.btn_04_Enable, task.btn_05_Enable, task.btn_06_Enable }.Select(b => b.activeSelf));
        Assert.Equal(new[] { false, true, false, false, false },
            new[] { task.btn_02_Disable, task.btn_03_Disable, task.btn_04_Disable, task.btn_05_Disable, task.btn_06_Disable }.Select(b => b.activeSelf));

        // Each row gives the MainMapDelivery button field, the destination, and the expected
        // arrival position and camera Y. The main map is reloaded every time because a travel
        // leaves it.
        foreach (var (button, scene, x, y, z, cameraY) in new[]
        {
            ("Btn_Map_02", "Spirits_Assets/Scenes/Maps/Island01/Island01", -4f, 0f, 7f, 130f),
            ("Btn_Map_04", "Spirits_Assets/Scenes/Maps/Final01/Final01", -26f, 0.5f, 5f, 80f),
            ("Btn_Map_05", "Spirits_Assets/Scenes/Maps/Desert/Desert", 56f, 0.7f, -25.5f, 0f),
        })
        {
            Load(Scenes.MainMap);
            var delivery = Find<MainMapDelivery>("MainMapDelivery");
            Click(delivery.the_btn);
            Assert.True(Shown(delivery.the_panel));
            // Scenes.Field looks the button up by field name on the delivery script.
            Click(Scenes.Field<Button>(delivery, button));
            AssertTravelled(scene, x, y, z, cameraY);
        }
    }

    [Fact]
    public void J15_AFreshSpiritHasEveryTravelButtonDisabled()
    {
        StartSpiritWorld();
        // Spirit 2 uses the Clover keys. A fresh spirit has every travel button disabled, and its
        // map keys read 0, with F03_01 written as the string "0".
        SaveSpirit(2);
        Load(Scenes.MainMap);
        var task = Find<TaskMainMap>("TaskMainMap");
        Assert.All(new[] { task.btn_02_Enable, task.btn_03_Enable, task.btn_04_Enable, task.btn_05_Enable, task.btn_06_Enable }, b => Assert.False(b.activeSelf));
        Assert.Equal(0, PlayerPrefs.GetInt("Task_Clover_I01_X"));
        Assert.Equal("0", PlayerPrefs.GetString("Task_Clover_F03_01"));
    }

    [Fact]
    public void J16_PortalsSaveTheArrivalAndTravel()
    {
        StartSpiritWorld();
        SaveSpirit(0);
        // The pointer saves its configured destination, position and camera Y into CP_Feather, and
        // its separate return scene and position into RP_Feather. A frame is run before the save
        // is read.
        var pointer = Zone<DeliveryPointer>("Test/Portal", p =>
        {
            (p.Delivery_Scene, p.Delivery_Scene_poX, p.Delivery_Scene_poY, p.Delivery_Scene_poZ, p.cameraY) = ("Test/Cave", 1, 2, 3, 45);
            (p.rc_Scene, p.rc_poX, p.rc_poY, p.rc_poZ) = ("Test/Town", 7, 8, 9);
        });
        Enter(pointer);
        EngineHost.Frame();
        var cp = Json<CurrentPosition>("CP_Feather");
        Assert.Equal(("Test/Cave", 1f, 2f, 3f, 45f), (cp.scene, cp.poX, cp.poY, cp.poZ, cp.cameraY));
        Assert.Equal(("Test/Town", 7f), (Json<ReturnCityPosition>("RP_Feather").scene, Json<ReturnCityPosition>("RP_Feather").poX));
        Assert.Equal(Scenes.Transition, ActiveScene);

        // PortalDelivery sends the player to Star03 until S02_01 is 1 and to Star04 afterwards,
        // with the same arrival point and camera 0.
        Enter(Zone<PortalDelivery>("Test/Star02"));
        EngineHost.Frame();
        AssertTravelled("Spirits_Assets/Scenes/Maps/Star03/Star03", 5.7f, 3.162f, 5.5f, 0);
        PlayerPrefs.SetInt("Task_Feather_S02_01", 1);
        Enter(Zone<PortalDelivery>("Test/Star02"));
        EngineHost.Frame();
        AssertTravelled("Spirits_Assets/Scenes/Maps/Star04/Star04", 5.7f, 3.162f, 5.5f, 0);

        // The debug button sends the player to the configured Map_Name through the transition
        // scene.
        var test = Zone<TestGo2Map>("Test/Debug", t => t.Map_Name = "Test/Cave");
        Click(test.Test_Button);
        Assert.Equal("Test/Cave", PlayerPrefs.GetString("NextScenesName"));
        Assert.Equal(Scenes.Transition, ActiveScene);
    }

    [Fact]
    public void J16_Star00LaunchesTheFlightThatGo2Star01Ends()
    {
        StartSpiritWorld();
        SaveSpirit(0);
        // Star00Go launches the player toward (3, 19, 200), lifting them above y 0.5. The
        // Go2Star01Range then ends the flight by travelling to Star01.
        Enter(Zone<Star00Go>("Test/Star00"));
        Assert.True(Flying(new Vector3(3, 19, 200)));
        Assert.True(PlayerAt.y > 0.5f);
        Enter(new GameObject("Go2Star01Range").AddComponent<Go2Star01Range>());
        AssertTravelledSoon("Spirits_Assets/Scenes/Maps/Star01/Star01", 128.02f, 0.45f, -53.91f, 0);
    }

    /// <summary>
    /// One frame runs before the check, so a range that saves on its next update is still covered.
    /// </summary>
    static void AssertTravelledSoon(string scene, float x, float y, float z, float cameraY)
    {
        EngineHost.Frame();
        AssertTravelled(scene, x, y, z, cameraY);
    }

    /// <summary>
    /// The unconfigured Rain00Wind travels to Rainforest01 at a fixed arrival of (-5, 0.6, 37.5)
    /// after about 3.7 s. Rain01Wind uses its configured scene and x, leaves y and z at 0, and
    /// travels after about 4.1 s. Both end with camera Y 180.
    /// </summary>
    [Theory]
    [InlineData(false, 3.7f, "Spirits_Assets/Scenes/Maps/Rainforest01/Rainforest01")]
    [InlineData(true, 4.1f, "Test/Rainforest03")]
    public void J17_AWindGustLiftsThePlayerThenTravels(bool configured, float delay, string scene)
    {
        StartSpiritWorld();
        SaveSpirit(0);
        MonoBehaviour wind = configured
            ? Zone<Rain01Wind>("Test/Rain", w => { w.Delivery_Scene = scene; (w.DC_poX, w.cameraY) = (-5, 180); w.Sound_Wind.AddComponent<AudioSource>(); })
            : Zone<Rain00Wind>("Test/Rain", w => w.SoundFlyOnce.AddComponent<AudioSource>());
        // Entering hides the zone's rails and starts its wind sound.
        Enter(wind);
        Assert.False(Shown(Scenes.Field<GameObject>(wind, "rails")));
        Assert.True(Scenes.Field<GameObject>(wind, configured ? "Sound_Wind" : "SoundFlyOnce").GetComponent<AudioSource>().isPlaying);
        // The check 0.1 s before the delay sees a lifted player and no travel yet. The check 0.1 s
        // after sees the travel done, which pins the delay to within 0.1 s.
        EngineHost.Run(delay - 0.1f);
        Assert.True(PlayerAt.y > 3f);
        Assert.False(PlayerPrefs.HasKey("NextScenesName"));
        EngineHost.Run(0.2f);
        AssertTravelled(scene, -5f, configured ? 0f : 0.6f, configured ? 0f : 37.5f, 180f);
    }

    [Fact]
    public void J18_WindBallsFlyThePlayerAndTheStopRangesLandItAndResetTheWay()
    {
        StartSpiritWorld();
        RainBallPlan plan = null;
        PWindStopRange planStop = null;
        RainBallIsland island = null;
        IWindStopRange islandStop = null;
        Open("Test/Rain02", () =>
        {
            plan = EngineHost.Fill(new GameObject("RainBallPlan").AddComponent<RainBallPlan>());
            // Flight directions are used as target points by Flying: the plan ball heads toward +z
            // and the island ball toward -z.
            plan.flyDirection = new Vector3(0, 5, 50);
            plan.Sound_Wind.AddComponent<AudioSource>();
            planStop = new GameObject("PWindStopRange").AddComponent<PWindStopRange>();
            (planStop.Rails_Plan, planStop.Wind_Liu) = (plan.Rails_Plan, plan.Wind_Liu);
            EngineHost.Fill(planStop);
            island = new GameObject("RainBallIsland").AddComponent<RainBallIsland>();
            (island.Rails_Plan, island.Rails_Island, island.WindBall_Plan) = (plan.Rails_Plan, plan.Rails_Island, planStop.WindBall_Plan);
            island.flyDirection = new Vector3(0, 5, -50);
            EngineHost.Fill(island).Sound_Wind.AddComponent<AudioSource>();
            islandStop = new GameObject("IWindStopRange").AddComponent<IWindStopRange>();
            (islandStop.Rails_Island, islandStop.WindBall_Island_01, islandStop.Wind_Liu_01) = (plan.Rails_Island, plan.WindBall_Island, island.Wind_Liu);
            EngineHost.Fill(islandStop);
            // Both wind streams start hidden, so only a ball's take-off shows one.
            foreach (GameObject stream in new[] { plan.Wind_Liu, island.Wind_Liu }) stream.SetActive(false);
        });

        // Taking off hides both rails and the island ball and shows the stream. The stop range
        // shows the plan rails and ball again, hides the stream and ends the flight.
        Enter(plan);
        Assert.True(plan.Sound_Wind.GetComponent<AudioSource>().isPlaying);
        Assert.False(Shown(plan.Rails_Plan) || Shown(plan.Rails_Island) || Shown(plan.WindBall_Island));
        Assert.True(Shown(plan.Wind_Liu));
        Assert.True(Flying(plan.flyDirection));
        Enter(planStop);
        Assert.True(Shown(plan.Rails_Plan) && Shown(planStop.WindBall_Plan));
        Assert.False(Shown(plan.Wind_Liu));
        Assert.False(Flying(plan.flyDirection));

        // The island flight hides the island rails and the plan ball. Its stop range shows the
        // island rails and both island balls and hides both streams.
        Enter(island);
        Assert.False(Shown(plan.Rails_Island) || Shown(planStop.WindBall_Plan));
        Assert.True(Shown(island.Wind_Liu));
        Assert.True(Flying(island.flyDirection));
        Enter(islandStop);
        Assert.True(Shown(plan.Rails_Island) && Shown(plan.WindBall_Island) && Shown(islandStop.WindBall_Island_04));
        Assert.False(Shown(island.Wind_Liu) || Shown(islandStop.Wind_Liu_04));
        Assert.False(Flying(island.flyDirection));
    }

    [Fact]
    public void J18_TheFinalFlyStartsTheStreamOnlyAtIndex0AndTheFlyBackLands()
    {
        StartSpiritWorld();
        RainFinalFly first = null, second = null;
        RainFlyBackIsland back = null;
        Open("Test/Rain03", () =>
        {
            first = EngineHost.Fill(new GameObject("RainFinalFly0").AddComponent<RainFinalFly>());
            first.Sound_Wind.AddComponent<AudioSource>();
            first.Wind_Liu.SetActive(false);
            (first.flyDirection, first.speed) = (new Vector3(0, 5, 30), 6);
            second = new GameObject("RainFinalFly1").AddComponent<RainFinalFly>();
            EngineHost.Fill(second).Wind_Liu.SetActive(false);
            (second.index, second.flyDirection, second.speed) = (1, new Vector3(30, 5, 30), 6);
            back = new GameObject("RainFlyBackIsland").AddComponent<RainFlyBackIsland>();
            (back.Rails_Island, back.Wind_Liu_01) = (first.Rails, first.Wind_Liu);
        });
        Enter(second);
        Assert.True(Shown(second.Rails) && !Shown(second.Wind_Liu));
        Assert.True(Flying(second.flyDirection));
        Enter(first);
        Assert.True(!Shown(first.Rails) && Shown(first.Wind_Liu));
        Assert.True(Flying(first.flyDirection));
        // The fly-back range shares the first flyer's rails and stream: it shows the rails, hides
        // the stream and stops the flight.
        Enter(back);
        Assert.True(Shown(first.Rails) && !Shown(first.Wind_Liu));
        Assert.False(Flying(first.flyDirection));
    }

    [Fact]
    public void J19_TheFirePlaceShuttleFliesToTheHouseAndBack()
    {
        StartSpiritWorld();
        FIrePlaceColl fire = null;
        Wind2HouseColl toHouse = null;
        TheHouseColl house = null;
        TheIslandColl landing = null;
        Open("Test/Island04", () =>
        {
            fire = EngineHost.Fill(new GameObject("FIrePlaceColl").AddComponent<FIrePlaceColl>());
            fire.FirePlaceSound.AddComponent<AudioSource>();
            (fire.flyDirection, fire.flySpeed) = (new Vector3(0, 2, -40), 10);
            // Every reveal target starts hidden, so each later Shown check comes from the shuttle
            // scripts and not from the setup.
            foreach (GameObject hidden in new[] { fire.MakeFireBtn.gameObject, fire.FlyBack_Btn.gameObject, fire.FirePlaceParticle, fire.Wind_Go, fire.Wind_Coll, fire.Island_Coll })
                hidden.SetActive(false);
            toHouse = fire.Wind_Coll.AddComponent<Wind2HouseColl>();
            toHouse.HouseColl = new GameObject("TheHouseColl");
            toHouse.HouseColl.SetActive(false);
            (toHouse.Rails_House, toHouse.flyDirection, toHouse.flySpeed) = (fire.rails_House, new Vector3(0, 2, 40), 10);
            EngineHost.Fill(toHouse);
            house = toHouse.HouseColl.AddComponent<TheHouseColl>();
            (house.FlyBack_Btn, house.house_rails, house.wind_Go) = (fire.FlyBack_Btn, fire.rails_House, fire.Wind_Go);
            EngineHost.Fill(house).wind_Back.SetActive(false);
            landing = fire.Island_Coll.AddComponent<TheIslandColl>();
            (landing.Rails_Island, landing.WindGo_Coll, landing.Wind_Go, landing.Wind_Back) = (toHouse.Rails_Island, fire.Wind_Coll, fire.Wind_Go, house.wind_Back);
        });
        var sound = fire.FirePlaceSound.GetComponent<AudioSource>();
        Enter(fire);
        Assert.True(Shown(fire.MakeFireBtn));
        // Lighting the fire shows the particles, the wind and the wind collider and plays a sound,
        // and the fire button stays hidden after that. Leaving stops the sound and re-entering
        // resumes it.
        Click(fire.MakeFireBtn);
        Assert.True(Shown(fire.FirePlaceParticle) && Shown(fire.Wind_Go) && Shown(fire.Wind_Coll) && sound.isPlaying);
        Assert.False(Shown(fire.MakeFireBtn));
        Leave(fire);
        Assert.False(sound.isPlaying);
        Enter(fire);
        Assert.True(sound.isPlaying);
        Assert.False(Shown(fire.MakeFireBtn));

        // Flying to the house hides both rails and its own collider and shows the house collider.
        // Arriving at the house stops the flight, shows the fly-back button, the house rails and
        // the back wind, and hides the wind and the house collider.
        Enter(toHouse);
        Assert.False(Shown(toHouse.Rails_Island) || Shown(fire.rails_House) || Shown(toHouse));
        Assert.True(Shown(house));
        Assert.True(Flying(toHouse.flyDirection));
        Enter(house);
        Assert.False(Flying(toHouse.flyDirection));
        Assert.True(Shown(fire.FlyBack_Btn) && Shown(fire.rails_House) && Shown(house.wind_Back));
        Assert.False(Shown(fire.Wind_Go) || Shown(house));

        // Flying back heads toward the fire's direction (0, 2, -40). Landing restores the island
        // rails, the wind collider and the wind and hides the back wind and the landing collider.
        Click(fire.FlyBack_Btn);
        Assert.False(Shown(fire.rails_House) || Shown(fire.FlyBack_Btn));
        Assert.True(Shown(landing));
        Assert.True(Flying(fire.flyDirection));
        Enter(landing);
        Assert.False(Flying(fire.flyDirection));
        Assert.True(Shown(toHouse.Rails_Island) && Shown(fire.Wind_Coll) && Shown(fire.Wind_Go));
        Assert.False(Shown(house.wind_Back) || Shown(landing));
    }

    [Fact]
    public void J20_TheWallShowsOnlyWhileThePlayerIsInside()
    {
        StartSpiritWorld();
        // The wall starts hidden, shows on entry and hides on leaving.
        var wall = Zone<WallColl5>("Test/Desert", w => w.wall.SetActive(false));
        Enter(wall);
        Assert.True(Shown(wall.wall));
        Leave(wall);
        Assert.False(Shown(wall.wall));
    }
}
