/*
 * Sets up a two-step task scene from two saved flags for the current spirit. While step one is
 * unset, ShenLu is hidden and ShenLu_Zhaohuan_Quan is shown. Once step one is set, ShenLu appears
 * and step two decides whether the skin range still shows. The progress text reads as done only
 * when both flags are set. Icon_Task is registered and shown according to S_Icon_Flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskRain03 : MonoBehaviour {
    public GameObject Icon_Task;
    public Text Task01Text;
    public GameObject ShenLu;
    public GameObject ShenLu_Zhaohuan_Quan;
    public GameObject ShenLu_Skin_Range;

    // Start is called before the first frame update
    void Start() {
        GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetTaskIcon(Icon_Task);

        if (PlayerPrefs.GetInt("S_Icon_Flag") == 1)
            Icon_Task.SetActive(true);
        else
            Icon_Task.SetActive(false);

        string Task01String = "";
        string Task02String = "";

        int currentSpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (currentSpiritIndex == 0) {
            Task01String = "Task_Feather_R03_01";
            Task02String = "Task_Feather_R03_02";
        }
        else if (currentSpiritIndex == 1) {
            Task01String = "Task_Snow_R03_01";
            Task02String = "Task_Snow_R03_02";
        }
        else if (currentSpiritIndex == 2) {
            Task01String = "Task_Clover_R03_01";
            Task02String = "Task_Clover_R03_02";
        }

        // Both flags are stored as 0 when they are missing.
        if (!PlayerPrefs.HasKey(Task01String)) {
            PlayerPrefs.SetInt(Task01String, 0);
        }
        if (!PlayerPrefs.HasKey(Task02String)) {
            PlayerPrefs.SetInt(Task02String, 0);
        }

        // Step two is only checked after step one. For example, flags 0 and 1 still show not done,
        // with ShenLu hidden.
        if (PlayerPrefs.GetInt(Task01String) == 0) {
            Task01Text.text = "任务进度：未完成";
            ShenLu.SetActive(false);
            ShenLu_Zhaohuan_Quan.SetActive(true);
        }
        else {
            ShenLu.SetActive(true);
            ShenLu_Zhaohuan_Quan.SetActive(false);

            if (PlayerPrefs.GetInt(Task02String) == 0) {
                Task01Text.text = "任务进度：未完成";
                ShenLu_Skin_Range.SetActive(true);
            }
            else {
                Task01Text.text = "任务进度：已完成";
                ShenLu_Skin_Range.SetActive(false);
            }
        }
    }
}
