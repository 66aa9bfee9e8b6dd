/*
 * Runs a portal task. The current spirit's Task_*_S01_01 flag decides whether the portal object or
 * the portal range is shown; a missing flag is saved as 0. Clicking Btn_Open_Portal completes the
 * task: it hides the button and range, saves 1, re-shows the tips, plays a sound, removes id-11
 * entries from the saved bag and shows the portal. TaskStar02 reads this same flag to decide
 * whether its TimeObj appears.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Newtonsoft.Json;

public class TaskStar01 : MonoBehaviour {
    public GameObject Icon_Task;
    public Text Task01Text;
    public GameObject PortObj;
    public GameObject Portal_Range;
    public Button Btn_Open_Portal;
    public GameObject OpenPortalTips;
    public GameObject SoundOpenPortal;

    void Start() {
        GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetTaskIcon(Icon_Task);

        if (PlayerPrefs.GetInt("S_Icon_Flag") == 1)
            Icon_Task.SetActive(true);
        else
            Icon_Task.SetActive(false);

        string Task01String = "";
        int currentSpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (currentSpiritIndex == 0){
            Task01String = "Task_Feather_S01_01";
        }
        else if (currentSpiritIndex == 1){
            Task01String = "Task_Snow_S01_01";
        }
        else if (currentSpiritIndex == 2){
            Task01String = "Task_Clover_S01_01";
        }

        if (PlayerPrefs.HasKey(Task01String)) {
            if (PlayerPrefs.GetInt(Task01String) == 0) {
                Task01Text.text = "任务进度： 未完成";
                PortObj.SetActive(false);
                Portal_Range.SetActive(true);
            }
            else {
                Task01Text.text = "任务进度： 已完成";
                PortObj.SetActive(true);
                Portal_Range.SetActive(false);
            }
        }
        else {
            PlayerPrefs.SetInt(Task01String, 0);//默认为0  未完成
            Task01Text.text = "任务进度： 未完成";
            PortObj.SetActive(false);
            Portal_Range.SetActive(true);
        }

        // The lambda captures Task01String and currentSpiritIndex from Start, so its keys match
        // the spirit that was active when the scene loaded.
        Btn_Open_Portal.onClick.AddListener(() =>{
            Btn_Open_Portal.gameObject.SetActive(false);
            Portal_Range.SetActive(false);
            PlayerPrefs.SetInt(Task01String, 1);//完成
            // Turning the tips object off and then on re-enables it even if it was already active,
            // before HideTips is called.
            OpenPortalTips.SetActive(false);
            OpenPortalTips.SetActive(true);
            OpenPortalTips.GetComponent<MyTips>().HideTips();
            SoundOpenPortal.GetComponent<AudioSource>().Play();

            //删除包裹计时器
            string BagString = "";
            if (currentSpiritIndex == 0) {
                BagString = "S_Bag_Feather";
            }
            else if (currentSpiritIndex == 1) {
                BagString = "S_Bag_Snow";
            }
            else if (currentSpiritIndex == 2) {
                BagString = "S_Bag_Clover";
            }
            // Bag entries have the form [id, count]. Id 11 is the entry IconBag shows with the
            // Bag_Time prefab and the one TaskStar02's FindBagItem looks for.
            List<int[]> BagArray = JsonConvert.DeserializeObject<List<int[]>>(PlayerPrefs.GetString(BagString));
            for (int i = 0; i < BagArray.Count; i++) {
                if (BagArray[i][0] == 11) {
                    BagArray.Remove(BagArray[i]);
                }
            }
            // The shortened list is saved back under the same key, so IconBag no longer lists that
            // item.
            string TheJsonBagString_After = JsonConvert.SerializeObject(BagArray);
            PlayerPrefs.SetString(BagString, TheJsonBagString_After);
            //删除包裹计时器
            Task01Text.text = "任务进度： 已完成";
            PortObj.SetActive(true);
        });
    }
}
