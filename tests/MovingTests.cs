/*
 * Checks player movement over simulated time: joystick walking relative to the camera yaw, jump
 * buttons, wind lifts and point flights, keyboard control of a CharacterController, NPC talk
 * ranges and the cure-mode player. Tests set joystick axes, keys or clicks, advance the engine by
 * seconds or single frames, and assert positions within tolerances. Movement speeds therefore show
 * up as distances covered per second.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J06 joystick, jumps and flights, J07 keyboard, J08 NPC talk, J34 the cure-mode player.</summary>
public class MovingTests : GameTest
{
    /// <summary>
    /// Reads the component on each call from the current player object.
    /// </summary>
    static SPlayer Spirit() => Scenes.Player.GetComponent<SPlayer>();

    static Vector3 At(GameObject go) => go.transform.position;

    [Fact]
    public void J06_TheJoystickWalksRelativeToTheCameraYaw()
    {
        StartSpiritWorld();
        // With the camera yaw at 90, a full forward stick for one second moves about 3 units along
        // +x with no change in z, and the player faces yaw 90.
        Spirit().SetCameraTargetX(90);
        var stick = UltimateJoystick.GetUltimateJoystick("SpiritMove");
        stick.stickY = 1;
        EngineHost.Run(1f);
        Assert.InRange(At(Scenes.Player).x, 2.9f, 3.1f);
        Assert.InRange(At(Scenes.Player).z, -0.01f, 0.01f);
        Assert.Equal(90f, Scenes.Player.transform.eulerAngles.y, 2);

        (stick.stickX, stick.stickY) = (-0.5f, 0);
        EngineHost.Run(1f);
        Assert.InRange(At(Scenes.Player).z, 1.4f, 1.6f);
        Assert.Equal(0f, Scenes.Player.transform.eulerAngles.y % 360, 2);
        stick.stickX = 0;
        // Releasing the stick must stop movement at once, so z stays where it was.
        EngineHost.Run(0.5f);
        Assert.InRange(At(Scenes.Player).z, 1.4f, 1.6f);
    }

    [Fact]
    public void J06_JumpAndDoubleJumpSwapTheButtonsUntilLanding()
    {
        StartSpiritWorld();
        SPlayer spirit = Spirit();
        // The first jump swaps its button for the second. The second jump hides both until the
        // player lands, and then only the first returns.
        Click(spirit.JumpBtn01);
        Assert.False(Shown(spirit.JumpBtn01));
        Assert.True(Shown(spirit.JumpBtn02));
        EngineHost.Run(0.3f);
        float firstHeight = At(Scenes.Player).y;
        Assert.True(firstHeight > 0.3f);

        Click(spirit.JumpBtn02);
        Assert.False(Shown(spirit.JumpBtn01) || Shown(spirit.JumpBtn02));
        EngineHost.Run(0.5f);
        Assert.True(At(Scenes.Player).y > firstHeight + 0.3f);
        Assert.False(Shown(spirit.JumpBtn01));

        EngineHost.Run(4f);
        Assert.Equal(0f, At(Scenes.Player).y);
        Assert.True(Shown(spirit.JumpBtn01));
        Assert.False(Shown(spirit.JumpBtn02));
    }

    [Fact]
    public void J06_WindLiftsAndLandsAndFlightReachesItsPointUntilStopped()
    {
        StartSpiritWorld();
        SPlayer spirit = Spirit();
        spirit.WindFlySmall(3.5f, 2.3f);
        EngineHost.Run(3.5f);
        float top = At(Scenes.Player).y;
        Assert.InRange(top, 11f, 12f);
        EngineHost.Run(1f);
        // One second after the peak, the height has dropped by about 0.7.
        Assert.InRange(At(Scenes.Player).y, top - 0.75f, top - 0.65f);
        Scenes.Player.transform.position = Vector3.zero;

        // The flight must get within 0.2 of the point by 3.5 seconds and hold there without any
        // stop call.
        spirit.FlyToVector3(100f, new Vector3(0, 10, 10), 5f);
        EngineHost.Run(3.5f);
        Assert.True(Vector3.Distance(At(Scenes.Player), new Vector3(0, 10, 10)) < 0.2f);
        EngineHost.Run(1f);
        Assert.True(Vector3.Distance(At(Scenes.Player), new Vector3(0, 10, 10)) < 0.2f);

        // After stopping, the player sinks about 0.7 from a height of 10 in one second, the same
        // rate as after the wind lift.
        spirit.FlyToVector3Stop();
        EngineHost.Run(1f);
        Assert.InRange(At(Scenes.Player).y, 9.2f, 9.4f);
    }

    [Fact]
    public void J07_KeyboardWalksRunsAndJumpsOnlyFromTheGround()
    {
        MoveController mover = null;
        Open("Test/Keyboard", () =>
        {
            var body = new GameObject("Body");
            body.AddComponent<CharacterController>();
            mover = body.AddComponent<MoveController>();
            (mover.movementSpeed, mover.jumpSpeed, mover.runMultiplier) = (2, 1, 2);
        });
        // With movementSpeed 2, one second forward covers about 2 units. Holding LeftShift with
        // runMultiplier 2 adds about 4 more, reaching about 6.
        EngineHost.SetAxis("Vertical", 1);
        EngineHost.Run(1f);
        Assert.InRange(At(mover.gameObject).z, 1.9f, 2.1f);
        EngineHost.SetKey(KeyCode.LeftShift, true);
        EngineHost.Run(1f);
        Assert.InRange(At(mover.gameObject).z, 5.8f, 6.2f);
        EngineHost.SetKey(KeyCode.LeftShift, false);
        EngineHost.SetAxis("Vertical", 0);

        // Jump stays held for 120 frames, yet the peak stays near 1, so holding it never jumps
        // again in mid-air.
        EngineHost.SetButton("Jump", true);
        float top = 0;
        for (int frame = 0; frame < 120; frame++)
        {
            EngineHost.Frame();
            top = Math.Max(top, At(mover.gameObject).y);
        }
        Assert.InRange(top, 0.9f, 1.1f);
        EngineHost.SetButton("Jump", false);
        EngineHost.Run(1f);
        Assert.Equal(0f, At(mover.gameObject).y);
    }

    [Fact]
    public void J08_AnNpcRangeShowsItsTalkButtonWhichOpensThePanel()
    {
        StartSpiritWorld();
        DialogueRange npc = null;
        IconSetting settings = null;
        Open("Test/Village", () =>
        {
            npc = new GameObject("DialogueRange").AddComponent<DialogueRange>();
            (npc.NPC_Name, npc.NPC_Text) = ("小白", "你好");
            settings = new GameObject("IconSetting").AddComponent<IconSetting>();
            // The settings' NPC button is the player's own talk button, so the button shown by the
            // range is the one that opens the panel.
            settings.ButtonNPC = Spirit().Button_NPC.GetComponent<Button>();
            EngineHost.Fill(settings).PanelNPC.SetActive(false);
        });
        SPlayer spirit = Spirit();
        // Entering the range shows the talk button and copies the NPC name and text into the
        // player's panel; leaving the range hides the button.
        Enter(npc);
        Assert.True(Shown(spirit.Button_NPC));
        Assert.Equal(("小白", "你好"), (spirit.Panel_NPC_Name.text, spirit.Panel_NPC_Text.text));
        Click(settings.ButtonNPC);
        Assert.True(Shown(settings.PanelNPC));
        Click(settings.ButtonNPCClose);
        Assert.False(Shown(settings.PanelNPC));
        Leave(npc);
        Assert.False(Shown(spirit.Button_NPC));
    }

    [Fact]
    public void J34_TheCurePlayerRunsWithTheStickAndStandsStillWhileCuring()
    {
        GameObject player = null;
        Open("Test/Cure", () => player = Scenes.CurePlayerRig());
        var cure = player.GetComponent<CurePlayer>();
        var animator = player.GetComponent<Animator>();
        cure.SetCameraTargetX(0);
        var stick = UltimateJoystick.GetUltimateJoystick("CureMove");
        stick.stickY = 1;
        EngineHost.Run(1f);
        Assert.InRange(At(player).z, 2.9f, 3.1f);
        Assert.Equal(1, animator.GetInteger("cureState"));

        // Curing sets cureState to 2 and holds the player in place for at least 0.7 seconds
        // despite the stick. By one second the state is back to 1 and the player moves again.
        cure.CureSkill();
        Assert.Equal(2, animator.GetInteger("cureState"));
        EngineHost.Run(0.7f);
        Assert.InRange(At(player).z, 2.9f, 3.1f);
        EngineHost.Run(0.3f);
        Assert.Equal(1, animator.GetInteger("cureState"));
        Assert.True(At(player).z > 3.3f);

        stick.stickY = 0;
        // A single frame with the stick released sets cureState to 0.
        EngineHost.Frame();
        Assert.Equal(0, animator.GetInteger("cureState"));
    }
}
