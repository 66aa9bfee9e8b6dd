using System;

/// <summary>
/// A saved place of the player: the scene, the position, the yaw of the player and the yaw of the
/// camera. Stored as JSON under CP_Feather, CP_Snow, CP_Clover and CP_Cure.
/// </summary>
[Serializable]
public class CurrentPosition
{
    public string scene;
    public float poX;
    public float poY;
    public float poZ;
    public float roY;
    public float cameraY;

    public CurrentPosition(string scene, float poX, float poY, float poZ, float roY, float cameraY)
    {
        this.scene = scene;
        this.poX = poX;
        this.poY = poY;
        this.poZ = poZ;
        this.roY = roY;
        this.cameraY = cameraY;
    }
}
