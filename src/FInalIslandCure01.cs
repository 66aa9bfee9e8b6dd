/*
 * Lets the player cure one spot on the final island, once only, if the current spirit has a
 * qualifying skin, and records that cure in a per-spirit task string. Entering the trigger reports
 * this spot to the object tagged AllGScript and shows the cure button only if one of the spirit's
 * three skin keys holds 2. Leaving the trigger hides the button again. Pressing the button swaps
 * Tree_Droop for Tree_Health, plays the effect and sound, appends "1" to the task string and
 * refreshes TaskText, activating chuansongmen when both digits are counted. Two seconds later the
 * coroutine clears the effect and disables this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FInalIslandCure01 : MonoBehaviour
{
    public Button btn_Cure;
    public GameObject cure_Effect;
    public GameObject theSound;
    public GameObject Tree_Droop;
    public GameObject Tree_Health;

    public Text TaskText;
    public GameObject chuansongmen;
    public GameObject chuansongmenTips;
    /// <summary>
    /// Set when the button is pressed; OnTriggerEnter checks it so the button is not offered again
    /// during the two seconds before this object is disabled.
    /// </summary>
    private bool theFlag;

    /// <summary>
    /// Runs once per cure. It hides the effect, resets the shared cure range to "no" and
    /// deactivates this whole object, which also ends its trigger callbacks.
    /// </summary>
    IEnumerator Hide_Cure_Effect()
    {
        yield return new WaitForSeconds(2f);
        cure_Effect.SetActive(false);
        GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetCureRange("no");
        gameObject.SetActive(false);
    }


    private void Start() {
        theFlag = false;
        // The listener is added once here, so each press runs the full cure and records progress.
        btn_Cure.onClick.AddListener(() => {
            theFlag = true;
            btn_Cure.gameObject.SetActive(false);
            cure_Effect.SetActive(true);
            StartCoroutine(Hide_Cure_Effect());
            theSound.GetComponent<AudioSource>().Play();
            Tree_Droop.SetActive(false);
            Tree_Health.SetActive(true);

            string theTaskName = "";

            // CurrentSpiritIndex picks the per-spirit task key; only the indexes 0, 1 and 2 are
            // mapped.
            int curS = PlayerPrefs.GetInt("CurrentSpiritIndex");
            if(curS == 0)
            {
                //羽毛
                theTaskName = "Task_Feather_F01_01";
                
            }else if(curS == 1)
            {
                //雪
                theTaskName = "Task_Snow_F01_01";
                
            }else if(curS == 2)
            {
                //三叶
                theTaskName = "Task_Clover_F01_01";
                
            }

            string curTask = PlayerPrefs.GetString(theTaskName);

            // This spot contributes the digit "1". FInalIslandCure02 appends "2" to the same key,
            // so the string collects digits in the order the two spots are cured.
            curTask = curTask + "1";

            PlayerPrefs.SetString(theTaskName,curTask);

            //任务完成判断
            int missionFinish = 0;
            // A digit counts only when IndexOf returns more than zero, meaning it must appear
            // after the first character of the string.
            if(curTask.IndexOf("1")>0)
            {
                missionFinish ++;
            }

            if(curTask.IndexOf("2")>0)
            {
                missionFinish ++;
            }
            
            // Counts of 0, 1 and 2 map to the three progress texts; only a count of 2 reaches the
            // branch that activates chuansongmen.
            if(missionFinish ==0)
            {
                TaskText.text = "任务进度：0/2";
            }else if(missionFinish == 1)
            {
                TaskText.text = "任务进度：1/2";
            }else if(missionFinish == 2)
            {
                TaskText.text = "任务进度：2/2";
                //传送门出现
                chuansongmen.SetActive(true);
                // Turning the tips object off and then on re-enables it even if it is already
                // active, before HideTips is called on its MyTips.
                chuansongmenTips.SetActive(false);
                chuansongmenTips.SetActive(true);
                chuansongmenTips.GetComponent<MyTips>().HideTips();
            }





        });

    }



    private void OnTriggerEnter(Collider other) {
        // Only the player counts, and only while the cure has not yet been done here.
        if(other.CompareTag("Player") && !theFlag)
        {

            // Reports this spot as "Final_Island_01". OnTriggerExit and the cure coroutine set it
            // back to "no".
            GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetCureRange("Final_Island_01");

            string ThePrefsKey1 = "";
            string ThePrefsKey2 = "";
            string ThePrefsKey3 = "";
            int curS = PlayerPrefs.GetInt("CurrentSpiritIndex");
            if(curS == 0)
            {
                //羽毛
                ThePrefsKey1 = "S_Skin_Feather_On_01";
                ThePrefsKey2 = "S_Skin_Feather_On_02";
                ThePrefsKey3 = "S_Skin_Feather_On_03";
            }else if(curS == 1)
            {
                //雪
                ThePrefsKey1 = "S_Skin_Snow_On_01";
                ThePrefsKey2 = "S_Skin_Snow_On_02";
                ThePrefsKey3 = "S_Skin_Snow_On_03";
            }else if(curS == 2)
            {
                //三叶
                ThePrefsKey1 = "S_Skin_Clover_On_01";
                ThePrefsKey2 = "S_Skin_Clover_On_02";
                ThePrefsKey3 = "S_Skin_Clover_On_03";
            }

            bool isShow01;
            bool isShow02;
            bool isShow03;
            // A skin key qualifies only when it exists and holds exactly 2. A missing key or any
            // other value leaves the flag false.
            if(PlayerPrefs.HasKey(ThePrefsKey1))
            {
                if(PlayerPrefs.GetInt(ThePrefsKey1) == 2)
                {
                    isShow01 = true;
                }else
                {
                    isShow01 = false;
                }
            }else
            {
                isShow01 = false;
            }

            if(PlayerPrefs.HasKey(ThePrefsKey2))
            {
                if(PlayerPrefs.GetInt(ThePrefsKey2) == 2)
                {
                    isShow02 = true;
                }else
                {
                    isShow02 = false;
                }
            }else
            {
                isShow02 = false;
            }

            if(PlayerPrefs.HasKey(ThePrefsKey3))
            {
                if(PlayerPrefs.GetInt(ThePrefsKey3) == 2)
                {
                    isShow03 = true;
                }else
                {
                    isShow03 = false;
                }
            }else
            {
                isShow03 = false;
            }


            // One qualifying skin among the three is enough to show the button.
            if(isShow01 || isShow02 || isShow03)
            {
                btn_Cure.gameObject.SetActive(true);
            }else
            {
                btn_Cure.gameObject.SetActive(false);
            }
        }
    }

    private void OnTriggerExit(Collider other) {
        // Leaving hides the button and clears the cure range, whether or not the cure was done.
        if(other.CompareTag("Player"))
        {
            btn_Cure.gameObject.SetActive(false);
            GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetCureRange("no");
        }
    }
}
