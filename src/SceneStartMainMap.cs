/*
 * MainMap counterpart of SceneStart. It reads the active slot's CP key, sets the Player-tagged
 * object's local position and Y rotation from it, and moves the main camera to the same local
 * position. It does not save the position afterwards.
 */
using UnityEngine;
using Newtonsoft.Json;
public class SceneStartMainMap : MonoBehaviour
{
    private GameObject thePlayer;
    private GameObject theCamera;
    private string CurrentPositionString = "";
    void Start()
    {
        int index = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (index == 0)
        {
            CurrentPositionString = "CP_Feather";
        }
        else if (index == 1)
        {
            CurrentPositionString = "CP_Snow";
        }
        else if (index == 2)
        {
            CurrentPositionString = "CP_Clover";
        }
        UltimateJoystick.GetUltimateJoystick("SpiritMove").UpdatePositioning();
        thePlayer = GameObject.FindWithTag("Player");
        theCamera = Camera.main.gameObject;
        //initializing player here...
        //for the new scene...
        CurrentPosition cp = JsonConvert.DeserializeObject<CurrentPosition>(PlayerPrefs.GetString(CurrentPositionString));
        // Local rather than world coordinates are set, so any parent transform offsets the result.
        thePlayer.transform.localPosition = new Vector3(cp.poX, cp.poY, cp.poZ);
        thePlayer.transform.localRotation = Quaternion.Euler(0, cp.roY, 0);
        //然后生成
        theCamera.transform.localPosition = new Vector3(cp.poX, cp.poY, cp.poZ);
    }
}
