/*
 * Runs a task that uses up the id-12 bag item. The current spirit's Task_*_S02_01 flag chooses
 * between the first and love versions of Bai and Lan and between the two sparks; a missing flag is
 * saved as 0. FindTime separately shows TimeObj while the S01 portal task is unfinished and the
 * bag holds no id-11 entry. Clicking Button_Use_JFYL hides the button and its range, saves the
 * flag as 1, plays a sound, removes id-12 entries, shows JinFeng and calls Run2Love on Bai_Obj.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Newtonsoft.Json;

public class TaskStar02 : MonoBehaviour {
    public GameObject Icon_Task;
    public Text Task01Text;
    public GameObject Bai_First;
    public GameObject Lan_First;
    public GameObject Bai_Love;
    public GameObject Lan_Love;
    public GameObject Spark_Green;
    public GameObject Spark_Love;
    public GameObject TimeObj;
    public Button Button_Use_JFYL;
    public GameObject JFYL_Range;
    public GameObject Use_JFYL_Tips;
    public GameObject Sound_Use_JFYL;
    public GameObject JinFeng;
    public GameObject Bai_Obj;

    void Start() {
        GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetTaskIcon(Icon_Task);

        if (PlayerPrefs.GetInt("S_Icon_Flag") == 1)
            Icon_Task.SetActive(true);
        else
            Icon_Task.SetActive(false);

        string Task01String = "";
        int currentSpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (currentSpiritIndex == 0){
            Task01String = "Task_Feather_S02_01";
        }
        else if (currentSpiritIndex == 1){
            Task01String = "Task_Snow_S02_01";
        }
        else if (currentSpiritIndex == 2){
            Task01String = "Task_Clover_S02_01";
        }

        // The missing-key branch sets the same objects as a flag of 0, so a first visit looks the
        // same as an unfinished task.
        if (PlayerPrefs.HasKey(Task01String)) {
            if (PlayerPrefs.GetInt(Task01String) == 0) {
                Task01Text.text = "任务进度： 未完成";
                Bai_First.SetActive(true);
                Lan_First.SetActive(true);
                Bai_Love.SetActive(false);
                Lan_Love.SetActive(false);
                Spark_Green.SetActive(true);
                Spark_Love.SetActive(false);
            }
            else {
                Task01Text.text = "任务进度： 已完成";
                Bai_First.SetActive(false);
                Lan_First.SetActive(false);
                Bai_Love.SetActive(true);
                Lan_Love.SetActive(true);
                Spark_Green.SetActive(false);
                Spark_Love.SetActive(true);
            }
        }
        else {
            PlayerPrefs.SetInt(Task01String, 0);//默认为0  未完成
            Task01Text.text = "任务进度： 未完成";
            Bai_First.SetActive(true);
            Lan_First.SetActive(true);
            Bai_Love.SetActive(false);
            Lan_Love.SetActive(false);
            Spark_Green.SetActive(true);
            Spark_Love.SetActive(false);
        }

        // This runs once, after the task layout is set. Nothing here updates TimeObj on later bag
        // changes.
        FindTime();

        // Task01String and currentSpiritIndex are captured from Start, so the keys match the
        // spirit that was active at load.
        Button_Use_JFYL.onClick.AddListener(() =>{
            Button_Use_JFYL.gameObject.SetActive(false);
            JFYL_Range.SetActive(false);
            PlayerPrefs.SetInt(Task01String, 1);///完成
            Sound_Use_JFYL.GetComponent<AudioSource>().Play();

            //删除包裹金峰玉露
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
            // Same [id, count] format as elsewhere. Id 12 is the item this task uses up. No saved
            // bag reads as an empty one, as in FindTime.
            List<int[]> BagArray = JsonConvert.DeserializeObject<List<int[]>>(PlayerPrefs.GetString(BagString)) ?? new List<int[]>();
            for (int i = 0; i < BagArray.Count; i++) {
                if (BagArray[i][0] == 12) {
                    BagArray.Remove(BagArray[i]);
                }
            }
            string TheJsonBagString_After = JsonConvert.SerializeObject(BagArray);
            PlayerPrefs.SetString(BagString, TheJsonBagString_After);
            //删除包裹金峰玉露
            Task01Text.text = "任务进度： 已完成";
            // JinFeng is only shown by this click; Start never shows it, even when the flag is
            // already 1.
            JinFeng.SetActive(true);
            Bai_Obj.GetComponent<BaiRun>().Run2Love();

        });
    }

    /// <summary>
    /// Checks the S01 flag, not the S02 one. For example, with S01 at 0 a bag of [[1,2]] shows
    /// TimeObj and [[11,1]] hides it, and any nonzero S01 flag hides it. A missing bag counts as
    /// empty, and a missing S01 flag reads as 0.
    /// </summary>
    public void FindTime() {
        string BagString = "";
        string TaskString = "";
        int currentSpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (currentSpiritIndex == 0) {
            BagString = "S_Bag_Feather";
            TaskString = "Task_Feather_S01_01";
        }
        else if (currentSpiritIndex == 1) {
            BagString = "S_Bag_Snow";
            TaskString = "Task_Snow_S01_01";
        }
        else if (currentSpiritIndex == 2) {
            BagString = "S_Bag_Clover";
            TaskString = "Task_Clover_S01_01";
        }

        if (PlayerPrefs.GetInt(TaskString) == 0) {
            if (PlayerPrefs.HasKey(BagString)) {
                List<int[]> BagArray = JsonConvert.DeserializeObject<List<int[]>>(PlayerPrefs.GetString(BagString));
                // List.Find returns null for a reference element type when nothing matches, so
                // null here means the bag has no id-11 entry.
                if (BagArray.Find(FindBagItem) == null) {
                    TimeObj.SetActive(true);
                }
                else {
                    TimeObj.SetActive(false);
                }
            }else {
                TimeObj.SetActive(true);
            }
        }
        else {
            TimeObj.SetActive(false);
        }
    }
    /// <summary>
    /// This is the predicate for List.Find. It checks only the first element, the item id, so the
    /// count is ignored.
    /// </summary>
    public bool FindBagItem(int[] Item){
        if (Item[0] == 11){
            return true;
        }
        else{
            return false;
        }
    }
}
