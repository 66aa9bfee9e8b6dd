/*
 * Drives the settings panel. It restores the quality level saved in "CureQuality" (default 4) and
 * mirrors levels 2, 3 and 4 on three toggles. The buttons reload the scene named in "CP_Cure"
 * through the transition scene, quit, or restart by writing Map01 positions and a "Cure_Restart"
 * flag. Panels open and close through plain SetActive calls in the button listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class CureSetting : MonoBehaviour
{
    /// <summary>
    /// 设置按钮
    /// </summary>
    public Button Button_Setting;
    /// <summary>
    /// 设置面板
    /// </summary>
    public GameObject Panel_setting;
    /// <summary>
    /// 设置-关闭按钮
    /// </summary>
    public Button Button_Setting_Close;
    /// <summary>
    /// 设置-帮助按钮
    /// </summary>
    public Button Button_Setting_Help;
    /// <summary>
    /// 设置-重新开始按钮
    /// </summary>
    public Button Button_Setting_Restart;
    /// <summary>
    /// 设置-退出游戏按钮
    /// </summary>
    public Button Button_Setting_Exit;
    /// <summary>
    /// 确定重新开始游戏面板
    /// </summary>
    public GameObject Panel_Restart;
    /// <summary>
    /// 重新开始游戏确认按钮
    /// </summary>
    public Button Restart_OK;
    /// <summary>
    /// 重新开始游戏取消按钮
    /// </summary>
    public Button Restart_Cancel;
    /// <summary>
    ///  画质选择-低
    /// </summary>
    public Toggle Toggle_Low;
    /// <summary>
    ///  画质选择-中
    /// </summary>
    public Toggle Toggle_Mid;
    /// <summary>
    ///  画质选择-高
    /// </summary>
    public Toggle Toggle_Hight;

    private int QualityLevel;

    private void Start()
    {
        if (PlayerPrefs.HasKey("CureQuality"))
        {
            QualityLevel = PlayerPrefs.GetInt("CureQuality");
            // Passing true applies expensive changes, such as anti-aliasing, at once. A stored
            // level is used as is, even if it is not 2, 3 or 4.
            QualitySettings.SetQualityLevel(QualityLevel, true);
        }
        else
        {
            // On first run, level 4 is saved so that later scenes read the same value.
            PlayerPrefs.SetInt("CureQuality", 4);
            QualityLevel = 4;
            QualitySettings.SetQualityLevel(4, true);
        }

        // The toggles are set before their listeners are added at the end of Start, so this sync
        // does not call the handlers; a level other than 2, 3 or 4 leaves all three toggles as the
        // scene set them.
        if (QualityLevel == 2)
        {
            Toggle_Low.isOn = true;
            Toggle_Mid.isOn = false;
            Toggle_Hight.isOn = false;
        }
        else if (QualityLevel == 3)
        {
            Toggle_Low.isOn = false;
            Toggle_Mid.isOn = true;
            Toggle_Hight.isOn = false;
        }
        else if (QualityLevel == 4)
        {
            Toggle_Low.isOn = false;
            Toggle_Mid.isOn = false;
            Toggle_Hight.isOn = true;
        }


        Button_Setting.onClick.AddListener(() =>
        {
            Panel_setting.SetActive(true);
        });
        Button_Setting_Close.onClick.AddListener(() =>
        {
            Panel_setting.SetActive(false);
        });
        // Reloads whichever scene "CP_Cure" names, going through the transition scene; the saved
        // position itself is left unchanged.
        Button_Setting_Help.onClick.AddListener(() =>
        {
            Panel_setting.SetActive(false);
            CurrentPosition saveCP = JsonConvert.DeserializeObject<CurrentPosition>(PlayerPrefs.GetString("CP_Cure"));
            PlayerPrefs.SetString("NextScenesName", saveCP.scene);
            UnityEngine.SceneManagement.SceneManager.LoadScene("Cure_Assets/Scenes/Common/TransitionScene");
        });
        Button_Setting_Exit.onClick.AddListener(() =>
        {
            // Application.Quit does nothing when running in the Editor.
            Application.Quit();
        });
        Button_Setting_Restart.onClick.AddListener(() =>
        {
            Panel_setting.SetActive(false);
            Panel_Restart.SetActive(true);
        });
        Restart_OK.onClick.AddListener(() =>
        {
            Panel_Restart.SetActive(false);
            // The "Cure_Restart" flag is written as "1" before the scene change; nothing in this
            // class reads it back.
            PlayerPrefs.SetString("Cure_Restart", "1");

            // Both records point at Map01 with the same coordinates, and Map01 is also stored in
            // "NextScenesName" for the transition scene.
            CurrentPosition currentCP = new CurrentPosition("Cure_Assets/Scenes/Map01/Map01", -0.61f, 2.015f, -7.77f, 12f, 12f);
            ReturnCityPosition currentRP = new ReturnCityPosition("Cure_Assets/Scenes/Map01/Map01", -0.61f, 2.015f, -7.77f, 12f);

            PlayerPrefs.SetString("CP_Cure", JsonConvert.SerializeObject(currentCP));
            PlayerPrefs.SetString("RP_Cure", JsonConvert.SerializeObject(currentRP));

            PlayerPrefs.SetString("NextScenesName", "Cure_Assets/Scenes/Map01/Map01");
            UnityEngine.SceneManagement.SceneManager.LoadScene("Cure_Assets/Scenes/Common/TransitionScene");
        });
        Restart_Cancel.onClick.AddListener(() =>
        {
            Panel_Restart.SetActive(false);
        });

        // The bool argument is ignored; each handler checks its own toggle and acts only when that
        // toggle is on, so a toggle switching off writes nothing. For example, turning Mid on
        // saves level 3, while Low switching off at the same moment changes nothing.
        Toggle_Low.onValueChanged.AddListener((bool a) => { ToggleValueChangedLow(Toggle_Low); });
        Toggle_Mid.onValueChanged.AddListener((bool a) => { ToggleValueChangedMid(Toggle_Mid); });
        Toggle_Hight.onValueChanged.AddListener((bool a) => { ToggleValueChangedHight(Toggle_Hight); });
    }

    /// <summary>
    /// Applies level 2 and saves it; the Toggle argument is not used, as the handler reads
    /// Toggle_Low directly.
    /// </summary>
    void ToggleValueChangedLow(Toggle change)
    {
        if (Toggle_Low.isOn)
        {
            QualitySettings.SetQualityLevel(2, true);
            PlayerPrefs.SetInt("CureQuality", 2);
        }
    }

    void ToggleValueChangedMid(Toggle change)
    {
        if (Toggle_Mid.isOn)
        {
            QualitySettings.SetQualityLevel(3, true);
            PlayerPrefs.SetInt("CureQuality", 3);
        }
    }

    void ToggleValueChangedHight(Toggle change)
    {
        if (Toggle_Hight.isOn)
        {
            QualitySettings.SetQualityLevel(4, true);
            PlayerPrefs.SetInt("CureQuality", 4);
        }
    }
}
