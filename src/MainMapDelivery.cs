/*
 * Runs the world-map travel panel, with one button to open it and one to close it. Map buttons 02,
 * 04 and 05 each write a fixed arrival position into both the current slot's CP and RP keys, set
 * NextScenesName to that map and load the transition scene. The slot keys are resolved once in
 * Start from CurrentSpiritIndex, the same way DeliveryPointer does it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public class MainMapDelivery : MonoBehaviour
{
    public Button the_btn;
    public Button the_btn_close;
    public GameObject the_panel;

    public Button Btn_Map_01;
    public Button Btn_Map_02;
    public Button Btn_Map_03;
    public Button Btn_Map_04;
    public Button Btn_Map_05;
    public Button Btn_Map_06;
    public Button Btn_Map_07;
    private string CPString = "";
    private string RPString = "";
    void Start()
    {
        int index = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if(index == 0)
        {
            CPString = "CP_Feather";
            RPString = "RP_Feather";
        }
        else if(index == 1)
        {
            CPString = "CP_Snow";
            RPString = "RP_Snow";
        }
        else if (index == 2)
        {
            CPString = "CP_Clover";
            RPString = "RP_Clover";
        }
        this.the_btn.onClick.AddListener(delegate ()
        {
            the_panel.SetActive(true);
        });
        this.the_btn_close.onClick.AddListener(delegate ()
        {
            the_panel.SetActive(false);
        });

        this.Btn_Map_01.onClick.AddListener(delegate ()
        {
            
        });

        this.Btn_Map_02.onClick.AddListener(delegate ()
        {
            //save player data...
            UltimateJoystick.GetUltimateJoystick("SpiritMove").UpdatePositioning();
            // Arrival on Island01 is at (-4, 0, 7) with rotation 0. The sixth argument, 130, is
            // the camera value, which ReturnCityPosition does not take. The return point is the
            // same spot.
            CurrentPosition cp = new CurrentPosition("Spirits_Assets/Scenes/Maps/Island01/Island01", -4, 0, 7, 0, 130);
            ReturnCityPosition rc = new ReturnCityPosition("Spirits_Assets/Scenes/Maps/Island01/Island01", -4, 0, 7, 0);
            PlayerPrefs.SetString(CPString, JsonConvert.SerializeObject(cp));
            PlayerPrefs.SetString(RPString, JsonConvert.SerializeObject(rc));
            PlayerPrefs.SetString("NextScenesName", "Spirits_Assets/Scenes/Maps/Island01/Island01");
            //转场...
            SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");
        });

        this.Btn_Map_03.onClick.AddListener(delegate ()
        {
            
        });

        this.Btn_Map_04.onClick.AddListener(delegate ()
        {
            //save player data...
            UltimateJoystick.GetUltimateJoystick("SpiritMove").UpdatePositioning();
            // Final01 arrival is at (-26, 0.5, 5) with camera value 80. As on the other maps, CP
            // and RP hold the same position.
            CurrentPosition cp = new CurrentPosition("Spirits_Assets/Scenes/Maps/Final01/Final01", -26, 0.5f, 5, 0, 80);
            ReturnCityPosition rc = new ReturnCityPosition("Spirits_Assets/Scenes/Maps/Final01/Final01", -26, 0.5f, 5, 0);
            PlayerPrefs.SetString(CPString, JsonConvert.SerializeObject(cp));
            PlayerPrefs.SetString(RPString, JsonConvert.SerializeObject(rc));
            PlayerPrefs.SetString("NextScenesName", "Spirits_Assets/Scenes/Maps/Final01/Final01");
            //转场...
            SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");
        });

        this.Btn_Map_05.onClick.AddListener(delegate ()
        {
            UltimateJoystick.GetUltimateJoystick("SpiritMove").UpdatePositioning();
            // Desert arrival is at (56, 0.7, -25.5) with rotation 0 and camera value 0. It uses
            // the same save-then-transition order as the handlers above.
            CurrentPosition cp = new CurrentPosition("Spirits_Assets/Scenes/Maps/Desert/Desert", 56, 0.7f, -25.5f, 0, 0);
            ReturnCityPosition rc = new ReturnCityPosition("Spirits_Assets/Scenes/Maps/Desert/Desert", 56, 0.7f, -25.5f, 0);
            PlayerPrefs.SetString(CPString, JsonConvert.SerializeObject(cp));
            PlayerPrefs.SetString(RPString, JsonConvert.SerializeObject(rc));
            PlayerPrefs.SetString("NextScenesName", "Spirits_Assets/Scenes/Maps/Desert/Desert");
            SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");
        });
    }
}
