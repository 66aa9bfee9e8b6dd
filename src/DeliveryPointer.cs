/*
 * Acts as a portal trigger. When the player enters, it saves the inspector-set destination and
 * return point into the current slot's CP and RP keys, sets NextScenesName to the destination
 * scene and loads the transition scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
public class DeliveryPointer : MonoBehaviour
{
    public string Delivery_Scene;        // 目标场景
    public float Delivery_Scene_poX;      // 目标初始化位置
    public float Delivery_Scene_poY;
    public float Delivery_Scene_poZ;
    public float Delivery_Scene_roY;
    public string rc_Scene;           // 回程点场景
    public float rc_poX;              // 回程点位置
    public float rc_poY;
    public float rc_poZ;
    public float rc_roY;
    public float cameraY;
    private string CPString = "";
    private string RPString = "";
    void Start()
    {
        // Key names are fixed once at Start from CurrentSpiritIndex (0 Feather, 1 Snow, 2 Clover).
        // The trigger therefore writes to the slot that was active when this scene loaded.
        int index = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (index == 0)
        {
            CPString = "CP_Feather";
            RPString = "RP_Feather";
        }
        else if (index == 1)
        {
            CPString = "CP_Snow";
            RPString = "RP_Snow";
        }
        else if (index == 2)
        {
            CPString = "CP_Clover";
            RPString = "RP_Clover";
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Joystick positioning is refreshed before leaving the scene, as the other
            // scene-change paths in MainMapDelivery also do.
            UltimateJoystick.GetUltimateJoystick("SpiritMove").UpdatePositioning();
            //save player data...
            CurrentPosition cp = new CurrentPosition(Delivery_Scene, Delivery_Scene_poX, Delivery_Scene_poY, Delivery_Scene_poZ, Delivery_Scene_roY, cameraY);
            ReturnCityPosition rc = new ReturnCityPosition(rc_Scene, rc_poX, rc_poY, rc_poZ, rc_roY);
            PlayerPrefs.SetString(CPString, JsonConvert.SerializeObject(cp));
            PlayerPrefs.SetString(RPString, JsonConvert.SerializeObject(rc));
            PlayerPrefs.SetString("NextScenesName", Delivery_Scene);
            //转场...
            SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");
        }
    }
}
