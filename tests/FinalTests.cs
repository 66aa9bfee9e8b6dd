/*
 * Drives the final maps Final01 to Final04 and several effect scripts through the test host. Each
 * test opens a scene with a builder that makes a task script through Task, whose buttons start
 * hidden. It adds cure points through CurePoint that share those buttons, then wears the cure
 * skin, enters ranges, clicks and advances time. Progress is kept in Task_Feather_* PlayerPrefs,
 * and reopening a scene checks that the task restores its healed state from them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J28-J31 the final maps, J32 the effects.</summary>
public class FinalTests : GameTest
{
    /// <summary>
    /// xUnit creates a new instance per test, so this runs before each one.
    /// </summary>
    public FinalTests()
    {
        StartSpiritWorld();
        SaveSpirit(0);
    }

    /// <summary>
    /// J28 shows that no cure button appears in range until this pref is set.
    /// </summary>
    static void WearCureSkin() => PlayerPrefs.SetInt("S_Skin_Feather_On_02", 2);

    /// <summary>
    /// Reads "no" after the player leaves a range or heals it.
    /// </summary>
    static string CureRange => GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().GetCureRange();

    /// <summary>A cure point with its effect, sound and tips, its button shared with the task script.</summary>
    static T CurePoint<T>(string name, Button button) where T : MonoBehaviour
    {
        var point = new GameObject(name).AddComponent<T>();
        typeof(T).GetField("btn_Cure").SetValue(point, button);
        EngineHost.Fill(point);
        // The AudioSource lets tests assert isPlaying, and hiding the effect makes its later
        // showing visible.
        Scenes.Field<GameObject>(point, "theSound").AddComponent<AudioSource>();
        Scenes.Field<GameObject>(point, "cure_Effect").SetActive(false);
        // Only point types that declare chuansongmenTips get MyTips; GetField gives null for the
        // others.
        if (typeof(T).GetField("chuansongmenTips") is var tips && tips != null)
            ((GameObject)tips.GetValue(point)).AddComponent<MyTips>();
        return point;
    }

    static T Task<T>(string tag) where T : MonoBehaviour
    {
        // Tagged with its own name, so FindWithTag on that tag returns it.
        var task = EngineHost.Fill(new GameObject(tag) { tag = tag }.AddComponent<T>());
        // Every Button field, and every GameObject field whose name starts with btn_Cure, is
        // deactivated, so all cure buttons start hidden.
        foreach (var field in typeof(T).GetFields())
            if (field.GetValue(task) is Button b) b.gameObject.SetActive(false);
            else if (field.Name.StartsWith("btn_Cure") && field.GetValue(task) is GameObject g) g.SetActive(false);
        return task;
    }

    [Fact]
    public void J28_WearingTheCureSkinHealsBothIslandsAndOpensThePortal()
    {
        TaskFinal01 task = null;
        FInalIslandCure01 island1 = null;
        FInalIslandCure02 island2 = null;
        MuBanCure01 board1 = null;
        MuBanCure02 board2 = null;
        // Kept in a variable so the second Open rebuilds the same scene. island2 shares island1's
        // portal tips.
        Action build = () =>
        {
            task = Task<TaskFinal01>("SkinRangeFinal01");
            task.chuansongmen.SetActive(false);
            island1 = CurePoint<FInalIslandCure01>("FInalIslandCure01", task.btn_Cure_Island_01);
            island2 = CurePoint<FInalIslandCure02>("FInalIslandCure02", task.btn_Cure_Island_02);
            board1 = CurePoint<MuBanCure01>("MuBanCure01", task.btn_Cure_Mu_01);
            board2 = CurePoint<MuBanCure02>("MuBanCure02", task.btn_Cure_Mu_02);
            (island1.TaskText, island1.chuansongmen) = (task.Task01Text, task.chuansongmen);
            (island2.TaskText, island2.chuansongmen, island2.chuansongmenTips) = (task.Task01Text, task.chuansongmen, island1.chuansongmenTips);
            island1.chuansongmenTips.SetActive(false);
        };
        Open("Test/Final01", build);
        Assert.Equal("任务进度：0/2", task.Task01Text.text);
        Assert.True(Shown(task.DialogueRange_01) && Shown(task.island01_Cure_No));
        Assert.False(Shown(task.DialogueRange_02));

        Enter(island1);
        Assert.Equal("Final_Island_01", CureRange);
        Assert.False(Shown(island1.btn_Cure));
        WearCureSkin();
        // After the pref changes, the range is tested again so that the button can show.
        GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().TestSpecialRange(1, 2);
        Assert.True(Shown(island1.btn_Cure));
        Click(island1.btn_Cure);
        Assert.True(Shown(island1.Tree_Health) && Shown(island1.cure_Effect) && island1.theSound.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("01", PlayerPrefs.GetString("Task_Feather_F01_01"));
        Assert.Equal("任务进度：1/2", task.Task01Text.text);
        EngineHost.Run(2.1f);
        // 2.1 s after the first heal, both the effect and the island point are hidden.
        Assert.False(Shown(island1.cure_Effect) || Shown(island1));
        Assert.Equal("no", CureRange);

        Enter(island2);
        Click(island2.btn_Cure);
        Assert.Equal("任务进度：2/2", task.Task01Text.text);
        Assert.True(Shown(task.chuansongmen) && Shown(island1.chuansongmenTips));
        Enter(board1);
        Click(board1.btn_Cure);
        Enter(board2);
        // board2 is left without a click, so its button hides and Task_Feather_F01_02 holds only
        // board1's "01".
        Leave(board2);
        Assert.False(Shown(board2.btn_Cure));
        Assert.Equal("no", CureRange);
        Assert.Equal("01", PlayerPrefs.GetString("Task_Feather_F01_02"));

        PlayerPrefs.SetString("Task_Feather_F03_01", "3");
        Open("Test/Final01", build);
        Assert.Equal("任务进度：2/2", task.Task01Text.text);
        Assert.True(Shown(task.island01_Cure_Yes) && Shown(task.island02_Cure_Yes) && Shown(task.muban01_Health) && Shown(task.chuansongmen) && Shown(task.DialogueRange_02));
        Assert.True(Shown(task.muban02_Droop) && Shown(task.muban02_Coll));
        Assert.False(Shown(task.tree01_Coll) || Shown(task.tree02_Coll) || Shown(task.muban01_Coll) || Shown(task.DialogueRange_01));
    }

    [Fact]
    public void J29_FourRocksHealedOpenThePortal()
    {
        TaskFinal02 task = null;
        var rocks = new List<FInalRockCureColl>();
        Open("Test/Final02", () =>
        {
            task = Task<TaskFinal02>("SkinRangeFinal02");
            task.chuansongmen.SetActive(false);
            var tips = new GameObject("tips");
            tips.AddComponent<MyTips>();
            // The rock buttons are GameObjects on the task, so each one is given a Button here.
            foreach (var (n, button) in new[] { (1, task.btn_Cure_Rock_01), (2, task.btn_Cure_Rock_02), (3, task.btn_Cure_Rock_03), (4, task.btn_Cure_Rock_04) })
            {
                var rock = CurePoint<FInalRockCureColl>("Rock0" + n, button.AddComponent<Button>());
                (rock.TheCureRange, rock.TheCureRock, rock.TaskText, rock.chuansongmen, rock.chuansongmenTips) = ("Final_Rock_0" + n, n.ToString(), task.Task01Text, task.chuansongmen, tips);
                rocks.Add(rock);
            }
        });
        WearCureSkin();
        Assert.Equal("任务进度：0/4", task.Task01Text.text);
        // Rocks are healed in the order 3, 1, 4, then 2. The progress starts with 0 and appends
        // each rock number, giving "03142", and the portal waits for the fourth rock.
        foreach (int n in new[] { 3, 1, 4 })
        {
            Enter(rocks[n - 1]);
            Assert.Equal("Final_Rock_0" + n, CureRange);
            Click(rocks[n - 1].btn_Cure);
        }
        Assert.Equal("任务进度：3/4", task.Task01Text.text);
        Assert.False(Shown(task.chuansongmen));
        Enter(rocks[1]);
        Click(rocks[1].btn_Cure);
        Assert.Equal(("03142", "任务进度：4/4"), (PlayerPrefs.GetString("Task_Feather_F02_01"), task.Task01Text.text));
        Assert.True(Shown(task.chuansongmen) && Shown(rocks[0].Rock_Health));

        // The reopen builder makes no rocks, so the restored rock states come from
        // Task_Feather_F02_01 alone.
        Open("Test/Final02", () => { task = Task<TaskFinal02>("SkinRangeFinal02"); task.chuansongmen.SetActive(false); });
        Assert.Equal("任务进度：4/4", task.Task01Text.text);
        Assert.True(Shown(task.chuansongmen) && Shown(task.rock_Health_03));
        Assert.False(Shown(task.rock_cure_coll_02) || Shown(task.rock_Droop_04));
    }

    /// <summary>
    /// Shared between OpenFinal03 and J30 and replaced on every open, since J30 reopens the scene
    /// several times.
    /// </summary>
    LifeTreeCureColl tree;
    TaskFinal03 tree3;
    CloseLifeTreeTips close;

    void OpenFinal03()
    {
        Open("Test/Final03", () =>
        {
            tree3 = Task<TaskFinal03>("SkinRangeFinal03");
            // The tree shares the task's text, portal, and health and droop objects, so healing it
            // changes what the task shows.
            tree = CurePoint<LifeTreeCureColl>("LifeTreeCureColl", tree3.btn_Cure_Tree.AddComponent<Button>());
            (tree.TaskText, tree.chuansongmen, tree.Tree_Health, tree.Tree_Droop) = (tree3.Task01Text, tree3.chuansongmen, tree3.Tree_Health, tree3.Tree_Droop);
            tree.cureTips.AddComponent<MyTips>();
            tree.TipsPanel.SetActive(false);
            close = new GameObject("CloseLifeTreeTips").AddComponent<CloseLifeTreeTips>();
            close.thePanel = tree.TipsPanel;
            EngineHost.Fill(close);
        });
    }

    [Fact]
    public void J30_TheLifeTreeSendsThePlayerToFinal04FirstAndHealsAfterIt()
    {
        WearCureSkin();
        OpenFinal03();
        Assert.Equal("任务进度：0/1", tree3.Task01Text.text);
        Assert.False(Shown(tree3.chuansongmen));
        Enter(tree);
        Assert.Equal("Final_Life_Tree", CureRange);
        Click(tree.btn_Cure);
        // Task_Feather_F03_01 steps through the story. The first cure stores "1", opens the tips
        // and the portal to Final04, and leaves the tree drooping. "2" comes from the fight in
        // Final04 (J31) and hides the portal again. A second cure then stores "3" and heals the
        // tree.
        Assert.Equal("1", PlayerPrefs.GetString("Task_Feather_F03_01"));
        Assert.True(Shown(tree.TipsPanel) && Shown(tree3.chuansongmen) && Shown(tree.Tree_Droop));
        Click(close.close_btn);
        Assert.False(Shown(tree.TipsPanel));

        OpenFinal03();
        Assert.True(Shown(tree3.chuansongmen));
        PlayerPrefs.SetString("Task_Feather_F03_01", "2");
        OpenFinal03();
        Assert.False(Shown(tree3.chuansongmen));
        Enter(tree);
        Click(tree.btn_Cure);
        Assert.Equal("3", PlayerPrefs.GetString("Task_Feather_F03_01"));
        Assert.Equal("任务进度：1/1", tree3.Task01Text.text);
        Assert.True(Shown(tree3.Tree_Health) && Shown(tree.cureTips));
        Assert.False(Shown(tree3.Tree_Droop) || Shown(tree.TipsPanel));

        OpenFinal03();
        Assert.Equal("任务进度：1/1", tree3.Task01Text.text);
        Assert.True(Shown(tree3.Tree_Health));
        Assert.False(Shown(tree3.Tree_cure_coll) || Shown(tree3.chuansongmen));
    }

    [Fact]
    public void J31_CuringTheDarkBeingTrapsThePlayerAndTheFightEndsAfter10Seconds()
    {
        WearCureSkin();
        // The Final04 fight expects the life tree's first stage, "1".
        PlayerPrefs.SetString("Task_Feather_F03_01", "1");
        TaskFinal04 task = null;
        MoQiFinalCureColl moqi = null;
        FinalJinGuColl trap = null;
        Open("Test/Final04", () =>
        {
            task = Task<TaskFinal04>("SkinRangeFinal04");
            // These start hidden so each later step can be seen showing them. The partners get
            // Animators so their Attack integer can be read.
            foreach (var go in new[] { task.Moqi_Ball_01, task.Moqi_Ball_05, task.Partner_01, task.Partner_02, task.Partner_03, task.Partner_04, task.Fox_Hu_Dun,
                task.Attack_Effect_Bai, task.Attack_Effect_Bird, task.Attack_Effect_Xian, task.the_Tips_Final, task.MoQi_JinGu_Coll, task.DuiHuaKuangColl, task.Panel_Tips })
                go.SetActive(false);
            foreach (var partner in new[] { task.Partner_01, task.Partner_02, task.Partner_03, task.Partner_04 }) partner.AddComponent<Animator>();
            task.the_Tips_Final.AddComponent<MyTips>();
            task.Close_Btn.gameObject.SetActive(true);
            // Moving Close_Btn under Panel_Tips makes it part of the panel that the trap shows.
            task.Close_Btn.transform.SetParent(task.Panel_Tips.transform);
            moqi = CurePoint<MoQiFinalCureColl>("MoQiFinalCureColl", task.Btn_Cure_MoQi);
            (moqi.JinGu_Coll, moqi.flyDirection, moqi.flySpeed) = (task.MoQi_JinGu_Coll, new Vector3(0, 3, 20), 10);
            trap = task.MoQi_JinGu_Coll.AddComponent<FinalJinGuColl>();
            (trap.JinGuCircle, trap.Tips_02) = (task.MoQi_JinGu, task.Panel_Tips);
        });
        Assert.True(Shown(task.MoQi_Obj) && Shown(task.the_cure_coll) && Shown(task.the_Tips));
        Assert.False(Shown(task.chuansongmen));

        Enter(moqi);
        Click(moqi.btn_Cure);
        Assert.True(Shown(task.MoQi_JinGu_Coll));
        EngineHost.Run(1f);
        // One second after the cure, the player is expected between z 9 and 11. Entering the trap
        // must then hold the player there with speed 0.
        Assert.InRange(Scenes.Player.transform.position.z, 9f, 11f);
        Enter(trap);
        EngineHost.Run(0.5f);
        Assert.InRange(Scenes.Player.transform.position.z, 9f, 11f);
        Assert.True(Shown(task.Panel_Tips) && Shown(task.MoQi_JinGu));
        Assert.Equal(0f, Scenes.Player.GetComponent<SPlayer>().speed);

        Click(task.Close_Btn);
        Assert.False(Shown(task.Panel_Tips));
        Assert.True(Shown(task.Moqi_Ball_01) && Shown(task.Moqi_Ball_05));
        Assert.Equal(90f, Camera.main.transform.eulerAngles.y, 2);
        // The timeline after closing the tips runs as follows. At +2.05 s, partner 4 and the fox
        // shield show and partner 1 attacks; at +2.35 s that attack ends. At +4.05 s, the shield
        // goes and partner 2 attacks with the Bai effect. At +8.05 s, the bird and Xian effects
        // show with the stage still "1". At +10.05 s, the stage is "2" and speed is back to 3.
        EngineHost.Run(2.05f);
        var attack = new[] { task.Partner_01, task.Partner_02, task.Partner_03, task.Partner_04 }.Select(p => p.GetComponent<Animator>()).ToArray();
        Assert.True(Shown(task.Partner_04) && Shown(task.Fox_Hu_Dun));
        Assert.Equal(1, attack[0].GetInteger("Attack"));
        EngineHost.Run(0.3f);
        Assert.Equal(0, attack[0].GetInteger("Attack"));
        EngineHost.Run(1.7f);
        Assert.False(Shown(task.Fox_Hu_Dun));
        Assert.True(Shown(task.Attack_Effect_Bai) && attack[1].GetInteger("Attack") == 1);
        EngineHost.Run(4f);
        Assert.True(Shown(task.Attack_Effect_Bird) && Shown(task.Attack_Effect_Xian));
        Assert.Equal("1", PlayerPrefs.GetString("Task_Feather_F03_01"));
        EngineHost.Run(2f);
        Assert.Equal("2", PlayerPrefs.GetString("Task_Feather_F03_01"));
        Assert.True(Shown(task.chuansongmen) && Shown(task.DuiHuaKuangColl) && Shown(task.the_Tips_Final));
        Assert.False(Shown(task.MoQi_Obj) || Shown(task.MoQi_JinGu) || Shown(task.MoQi_JinGu_Coll));
        Assert.Equal(3f, Scenes.Player.GetComponent<SPlayer>().speed);
    }

    [Fact]
    public void J31_ProjectilesFlyAtTheirTargetAndExplodeOnTheDefenseCover()
    {
        ThePaoDanFly shell = null;
        FinalWIndMove wind = null;
        GameObject cover = null;
        Open("Test/Final04", () =>
        {
            cover = new GameObject("DefenseCover") { tag = "DefenseCover" };
            cover.AddComponent<Collider>();
            // The cover is 20 units ahead. The wind moves 4 per second, so after 1 s it is at z 4
            // ± 0.1; the shell is only bounded between 3 and 7.
            cover.transform.position = new Vector3(0, 0, 20);
            shell = new GameObject("ThePaoDanFly").AddComponent<ThePaoDanFly>();
            shell.target = cover;
            shell.explo = EngineHost.MakeAsset(new GameObject("explo"));
            wind = new GameObject("FinalWIndMove").AddComponent<FinalWIndMove>();
            (wind.dir, wind.speed) = (cover, 4);
        });
        EngineHost.Run(1f);
        Assert.InRange(shell.transform.position.z, 3f, 7f);
        Assert.InRange(wind.transform.position.z, 3.9f, 4.1f);
        EngineHost.Run(5f);
        Assert.True(Vector3.Distance(shell.transform.position, cover.transform.position) < 0.5f);

        Enter(shell, cover);
        Enter(wind, cover);
        EngineHost.Frame();
        // A destroyed Unity object converts to false, so both movers must be gone one frame after
        // touching the cover. The explosion clone left at the cover must itself be gone within
        // 1.05 s.
        Assert.False(shell || wind);
        var explosion = EngineHost.SceneObjects().Single(g => g.name == "explo(Clone)");
        Assert.True(Vector3.Distance(explosion.transform.position, cover.transform.position) < 0.5f);
        EngineHost.Run(1.05f);
        Assert.False(explosion);
    }

    [Fact]
    public void J31_TheCameraShakesForItsDurationAndSettlesBack()
    {
        GameObject camera = null;
        Open("Test/Final04", () =>
        {
            camera = new GameObject("ShakeCamera");
            camera.transform.localPosition = new Vector3(1, 2, 3);
            camera.AddComponent<ECCameraShake>();
            var caller = new GameObject("Caller").AddComponent<ECCameraShakeCaller>();
            (caller.ProjectileShakeDuration, caller.ProjectileShakeAmount) = (0.5f, 0.3f);
            var projectile = new GameObject("Projectile").AddComponent<ECCameraShakeProjectile>();
            projectile.CamerShakeAnimator = camera.AddComponent<Animator>();
        });
        EngineHost.Frame();
        // One frame in, the camera is displaced from (1, 2, 3) by at most the 0.3 amount. After
        // the 0.5 s duration, it must be exactly back.
        Assert.True(Vector3.Distance(camera.transform.localPosition, new Vector3(1, 2, 3)) > 0f);
        Assert.True(Vector3.Distance(camera.transform.localPosition, new Vector3(1, 2, 3)) <= 0.3f);
        EngineHost.Run(0.5f);
        Assert.Equal((1f, 2f, 3f), (camera.transform.localPosition.x, camera.transform.localPosition.y, camera.transform.localPosition.z));
        Find<ECCameraShakeProjectile>("Projectile").ShakeCamera();
        Assert.True(camera.GetComponent<Animator>().GetBool("CameraShakeTrigger"));
    }

    [Fact]
    public void J32_EffectsTurnTheirObjectsAndRemoveThemselves()
    {
        DAX_Rotator rotator = null;
        Cure01Windmill windmill = null;
        CureMap06Flower flower = null;
        ECdestroyMe timed = null;
        Open("Test/Effects", () =>
        {
            rotator = new GameObject("Rotator").AddComponent<DAX_Rotator>();
            windmill = new GameObject("Windmill").AddComponent<Cure01Windmill>();
            flower = new GameObject("Flower").AddComponent<CureMap06Flower>();
            timed = new GameObject("Spark").AddComponent<ECdestroyMe>();
            timed.deathtimer = 1f;
        });
        // In 0.25 s the rotator turns +90° about z (360° per second) and the windmill turns −15°
        // (−60° per second). Adding 360 before the modulo keeps the expected value between 0 and
        // 360.
        float rolled = rotator.transform.localEulerAngles.z, turned = windmill.transform.localEulerAngles.z;
        EngineHost.Run(0.25f);
        Assert.Equal((rolled + 90f) % 360, rotator.transform.localEulerAngles.z, 1);
        Assert.Equal((turned - 15f + 360) % 360, windmill.transform.localEulerAngles.z, 1);
        // With deathtimer 1, the spark must be gone by 1.05 s in total.
        EngineHost.Run(0.8f);
        Assert.False(timed);
        var pitches = new List<float>();
        for (int frame = 0; frame < 300; frame++)
        {
            EngineHost.Frame();
            float x = flower.transform.localEulerAngles.x;
            // Angles above 180 are mapped to negative pitch (358.5 becomes −1.5), so over 300
            // frames the flower must swing to about ±1.5°.
            pitches.Add(x > 180 ? x - 360 : x);
        }
        Assert.InRange(pitches.Min(), -1.6f, -1.4f);
        Assert.InRange(pitches.Max(), 1.4f, 1.6f);
    }
}
