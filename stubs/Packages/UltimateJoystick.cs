// Stand-in for the UltimateJoystick asset-store package: a named on-screen stick whose input the
// host sets (stickX, stickY in -1..1). Compiled with the game's scripts, as the package would be.
using System.Collections.Generic;
using UnityEngine;

namespace UltimateJoystickPack { }

public class UltimateJoystick : MonoBehaviour
{
    static readonly List<UltimateJoystick> registered = new List<UltimateJoystick>();

    /// <summary>The name the joystick registers under.</summary>
    public string joystickName;

    /// <summary>The stick input the host sets.</summary>
    public float stickX, stickY;

    void Awake() => registered.Add(this);

    public static UltimateJoystick GetUltimateJoystick(string joystickName)
    {
        registered.RemoveAll(j => !j);
        return registered.Find(j => j.joystickName == joystickName);
    }

    /// <summary>Lays the stick out on the screen; there is no screen here, so nothing moves.</summary>
    public void UpdatePositioning() { }

    public bool GetJoystickState() => stickX != 0 || stickY != 0;

    public float GetHorizontalAxis() => stickX;

    public float GetVerticalAxis() => stickY;

    public float GetDistance() => Mathf.Min(1f, Mathf.Sqrt(stickX * stickX + stickY * stickY));
}
