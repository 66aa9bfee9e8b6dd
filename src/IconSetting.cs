/*
 * Wires the settings panel. It has open and close buttons, a button that moves the player to the
 * current spirit's saved return point, a quit button, and three quality toggles that apply a level
 * and save it. It also wires the open and close buttons of a separate NPC panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IconSetting : MonoBehaviour
{
    public Button Button_Setting;
    public GameObject Panel_setting;
    public Button Button_Setting_Close;

    public Button Button_Setting_Help;
    public Button Button_Setting_Exit;

    public Toggle Toggle_Low;
    public Toggle Toggle_Mid;
    public Toggle Toggle_Hight;

    public GameObject thePlayer;

    public Button ButtonNPC;
    public Button ButtonNPCClose;
    public GameObject PanelNPC;

    // Start is called before the first frame update
    void Start()
    {
        Button_Setting.onClick.AddListener(() =>{
            Panel_setting.SetActive(true);
        });

        Button_Setting_Close.onClick.AddListener(() =>{
            Panel_setting.SetActive(false);
        });

        Button_Setting_Help.onClick.AddListener(() =>{
            // The current spirit's return point, saved as ReturnCityPosition JSON under RP_Feather,
            // RP_Snow or RP_Clover. The player is moved to poX, poY, poZ and the panel closes.
            string RPString = "";
            int Index = PlayerPrefs.GetInt("CurrentSpiritIndex");
            if (Index == 0)
                RPString = "RP_Feather";
            else if (Index == 1)
                RPString = "RP_Snow";
            else if (Index == 2)
                RPString = "RP_Clover";
            string strReturnCity = PlayerPrefs.GetString(RPString);
            ReturnCityPosition tempRC = JsonUtility.FromJson<ReturnCityPosition>(strReturnCity);
            thePlayer.transform.position = new Vector3(tempRC.poX, tempRC.poY, tempRC.poZ);
            Panel_setting.SetActive(false);
        });

        Button_Setting_Exit.onClick.AddListener(() =>{
            // Application.Quit has no effect in the Unity editor; it only closes a built player.
            Application.Quit();
        });

        // The toggle's bool argument is ignored. Each handler reads isOn for itself, so a toggle
        // that is being switched off does nothing and only the one turned on acts.
        Toggle_Low.onValueChanged.AddListener((bool arg0) => {
            ToggleValueChangedLow(Toggle_Low);
        });
        Toggle_Mid.onValueChanged.AddListener((bool arg0) => {
            ToggleValueChangedMid(Toggle_Mid);
        });
        Toggle_Hight.onValueChanged.AddListener((bool arg0) => {
            ToggleValueChangedHight(Toggle_Hight);
        });

        // The NPC panel buttons are independent of Panel_setting.
        ButtonNPC.onClick.AddListener(() =>{
            PanelNPC.SetActive(true);
        });
        ButtonNPCClose.onClick.AddListener(() =>{
            PanelNPC.SetActive(false);
        });
    }
    void ToggleValueChangedLow(Toggle change)
    {
        if (Toggle_Low.isOn) {

            // The true argument also applies expensive changes immediately. Level 2 is an index
            // into the project's quality list, and the same number is saved under FoxQuality.
            QualitySettings.SetQualityLevel(2, true);
            PlayerPrefs.SetInt("FoxQuality", 2);//本地存储画质
        }
    }
    void ToggleValueChangedMid(Toggle change)
    {
        if (Toggle_Mid.isOn) {

            QualitySettings.SetQualityLevel(3, true);
            PlayerPrefs.SetInt("FoxQuality", 3);//本地存储画质
        }
    }
    void ToggleValueChangedHight(Toggle change)
    {
        if (Toggle_Hight.isOn) {

            QualitySettings.SetQualityLevel(4, true);
            PlayerPrefs.SetInt("FoxQuality", 4);//本地存储画质
        }
    }
}
