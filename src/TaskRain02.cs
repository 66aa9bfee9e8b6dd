/*
 * Sets up a task scene from the current spirit's saved Task_*_R02_01 flag. A value of 0 shows the
 * dark bird and the cure range; any other value shows the normal bird and the final wind. It
 * registers Icon_Task and shows it only if S_Icon_Flag is 1. Other code can show or hide the cure
 * button through ShowHideBtn.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskRain02 : MonoBehaviour {
    public GameObject Icon_Task;
    public Text Task01Text;
    public GameObject Bird_Dark;
    public GameObject Bird_Normal;
    public GameObject Wind_Final;
    public GameObject Cure_Range;
    public Button btn_Cure;

    //对外隐藏显示
    public void ShowHideBtn(int flag) {
        // Any value other than 1, such as 0 or 2, hides the button.
        if (flag == 1) {
            btn_Cure.gameObject.SetActive(true);
        }
        else {
            btn_Cure.gameObject.SetActive(false);
        }
    }

    // Start is called before the first frame update
    void Start() {
        // This runs before the S_Icon_Flag check, so Icon_Task is registered even when it stays
        // hidden.
        GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetTaskIcon(Icon_Task);

        if (PlayerPrefs.GetInt("S_Icon_Flag") == 1)
            Icon_Task.SetActive(true);
        else
            Icon_Task.SetActive(false);

        string Task01String = "";
        int currentSpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (currentSpiritIndex == 0) {
            Task01String = "Task_Feather_R02_01";
        }
        else if (currentSpiritIndex == 1) {
            Task01String = "Task_Snow_R02_01";
        }
        else if (currentSpiritIndex == 2) {
            Task01String = "Task_Clover_R02_01";
        }

        // A missing flag is stored as 0 first, so a new save starts with the task not done.
        if (!PlayerPrefs.HasKey(Task01String)) {
            PlayerPrefs.SetInt(Task01String, 0);
        }

        if (PlayerPrefs.GetInt(Task01String) == 0) {
            Task01Text.text = "任务进度：未完成";
            Bird_Dark.SetActive(true);
            Bird_Normal.SetActive(false);
            Wind_Final.SetActive(false);
            Cure_Range.SetActive(true);
        }
        else {
            Task01Text.text = "任务进度：已完成";
            Bird_Dark.SetActive(false);
            Bird_Normal.SetActive(true);
            Wind_Final.SetActive(true);
            Cure_Range.SetActive(false);
        }
    }
}
