/*
 * Toggles the main icon bar. Hide turns off the setting, spirit, bag and skin icons and any
 * registered task icon, swaps the hide button for the show button, and saves S_Icon_Flag as 0.
 * Show reverses all of this and saves 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconShowHide : MonoBehaviour
{
    public Button iconShow;
    public Button iconHide;

    public Button iconSetting;
    public Button iconSpirit;
    public Button iconBag;
    public Button iconSkin;

    /// <summary>
    /// This stays null until SetIconTask is called. The Unity null checks below skip it while it is
    /// unset or after its object has been destroyed.
    /// </summary>
    private GameObject iconTask;
    public void SetIconTask(GameObject iconTask)
    {
        this.iconTask = iconTask;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The task scripts read S_Icon_Flag when their scene starts, so this saved state carries
        // over into later scenes.
        iconHide.onClick.AddListener(() => {
            iconSetting.gameObject.SetActive(false);
            iconSpirit.gameObject.SetActive(false);
            iconBag.gameObject.SetActive(false);
            iconSkin.gameObject.SetActive(false);

            iconHide.gameObject.SetActive(false);
            iconShow.gameObject.SetActive(true);

            if (iconTask)
            {
                iconTask.SetActive(false);
            }

            //存储按钮显示
            PlayerPrefs.SetInt("S_Icon_Flag", 0);
        });

        iconShow.onClick.AddListener(() =>{
            iconSetting.gameObject.SetActive(true);
            iconSpirit.gameObject.SetActive(true);
            iconBag.gameObject.SetActive(true);
            iconSkin.gameObject.SetActive(true);

            iconHide.gameObject.SetActive(true);
            iconShow.gameObject.SetActive(false);

            if (iconTask)
            {
                iconTask.SetActive(true);
            }

            //存储按钮显示
            PlayerPrefs.SetInt("S_Icon_Flag", 1);
        });
    }
}
