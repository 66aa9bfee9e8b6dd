using System;

/// <summary>
/// The return point of a spirit, the place "return to town" moves it to. Stored as JSON under
/// RP_Feather, RP_Snow, RP_Clover and RP_Cure.
/// </summary>
[Serializable]
public class ReturnCityPosition
{
    public string scene;
    public float poX;
    public float poY;
    public float poZ;
    public float roY;

    public ReturnCityPosition(string scene, float poX, float poY, float poZ, float roY)
    {
        this.scene = scene;
        this.poX = poX;
        this.poY = poY;
        this.poZ = poZ;
        this.roY = roY;
    }
}
