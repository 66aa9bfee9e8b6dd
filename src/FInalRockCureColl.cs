/*
 * Turns one rock into a cure spot. If the rock is not yet cured when a Player-tagged collider
 * enters, it reports TheCureRange to the SAllGScript object. It then shows the cure button only if
 * one of the spirit's three skin keys holds 2. Pressing cure swaps the drooping rock for the
 * healthy one and plays the effect and sound. It then appends TheCureRock to the spirit's F02 task
 * string and counts how many of the digits 1 to 4 that string contains to set the progress text.
 * At four, it shows the portal and its tip. A coroutine then hides the effect, resets the range to
 * "no" and turns this object off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FInalRockCureColl : MonoBehaviour
{
    public Button btn_Cure;
    public GameObject cure_Effect;
    public GameObject theSound;
    public GameObject Rock_Droop;
    public GameObject Rock_Health;
    public Text TaskText;
    public GameObject chuansongmen;
    public GameObject chuansongmenTips;
    public string TheCureRange;
    public string TheCureRock;
    /// <summary>
    /// Once true, OnTriggerEnter ignores the player, so the cure button cannot show again on this
    /// rock during the scene.
    /// </summary>
    private bool theFlag;//灵魂击中标志

    IEnumerator Hide_Cure_Effect()
    {
        yield return new WaitForSeconds(2f);
        cure_Effect.SetActive(false);
        // The range is cleared here as well as in OnTriggerExit, because this object turns itself
        // off on the next line.
        GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetCureRange("no");
        gameObject.SetActive(false);

    }
    private void Start()
    {
        theFlag = false;//灵魂复活击中标志


        btn_Cure.onClick.AddListener(delegate ()//治疗按钮事件绑定
        {
            theFlag = true;
            btn_Cure.gameObject.SetActive(false);
            cure_Effect.SetActive(true);
            // The coroutine runs on this object, which stays active until the coroutine itself
            // turns it off two seconds later.
            StartCoroutine(Hide_Cure_Effect());
            theSound.GetComponent<AudioSource>().Play();
            Rock_Droop.SetActive(false);
            Rock_Health.SetActive(true);
            //任务01信息记录
            string TheSpiritString = "";
            int index = PlayerPrefs.GetInt("CurrentSpiritIndex");
            if (index == 0)
                TheSpiritString = "Task_Feather_F02_01";
            else if (index == 1)
                TheSpiritString = "Task_Snow_F02_01";
            else if (index == 2)
                TheSpiritString = "Task_Clover_F02_01";

            // GetString gives an empty string for a missing key, so the first cure starts from "".
            // Each cure appends this rock's TheCureRock value to the stored string.
            string Task01RockString = PlayerPrefs.GetString(TheSpiritString);
            Task01RockString += TheCureRock;
            PlayerPrefs.SetString(TheSpiritString, Task01RockString);

            // Each of the digits 1 to 4 adds at most one, however often it was appended, so
            // RockNum stays between 0 and 4.
            int RockNum = 0;
            if (Task01RockString.IndexOf("1") > 0)
                RockNum++;
            if (Task01RockString.IndexOf("2") > 0)
                RockNum++;
            if (Task01RockString.IndexOf("3") > 0)
                RockNum++;
            if (Task01RockString.IndexOf("4") > 0)
                RockNum++;

            // Only a RockNum of 4 shows the portal. Lower values just update the progress text.
            if (RockNum == 0)
                TaskText.text = "任务进度：0/4";
            else if (RockNum == 1)
                TaskText.text = "任务进度：1/4";
            else if (RockNum == 2)
                TaskText.text = "任务进度：2/4";
            else if (RockNum == 3)
                TaskText.text = "任务进度：3/4";
            else if (RockNum == 4)
            {
                TaskText.text = "任务进度：4/4";
                chuansongmen.SetActive(true);

                // Turning the tip off and then on makes it activate again even if it was already
                // showing. Its MyTips.HideTips is called after that.
                chuansongmenTips.SetActive(false);
                chuansongmenTips.SetActive(true);
                chuansongmenTips.GetComponent<MyTips>().HideTips();
            }


        });
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !theFlag)
        {
            // Registers this rock's range name with the SAllGScript on the AllGScript-tagged
            // object. OnTriggerExit and the cure coroutine set it back to "no".
            GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetCureRange(TheCureRange);
            string Str01 = "";
            string Str02 = "";
            string Str03 = "";
            int Index = PlayerPrefs.GetInt("CurrentSpiritIndex");
            if (Index == 0)
            {
                Str01 = "S_Skin_Feather_On_01";
                Str02 = "S_Skin_Feather_On_02";
                Str03 = "S_Skin_Feather_On_03";
            }
            else if (Index == 1)
            {
                Str01 = "S_Skin_Snow_On_01";
                Str02 = "S_Skin_Snow_On_02";
                Str03 = "S_Skin_Snow_On_03";

            }
            else if (Index == 2)
            {
                Str01 = "S_Skin_Clover_On_01";
                Str02 = "S_Skin_Clover_On_02";
                Str03 = "S_Skin_Clover_On_03";
            }


            // A skin key counts only when it exists and equals 2, and any one of the three is
            // enough. Example: On_01 = 1 and On_02 = 2 shows the button.
            bool Flag01 = false;
            if (PlayerPrefs.HasKey(Str01))
                if (PlayerPrefs.GetInt(Str01) == 2)
                    Flag01 = true;

            bool Flag02 = false;
            if (PlayerPrefs.HasKey(Str02))
                if (PlayerPrefs.GetInt(Str02) == 2)
                    Flag02 = true;

            bool Flag03 = false;
            if (PlayerPrefs.HasKey(Str03))
                if (PlayerPrefs.GetInt(Str03) == 2)
                    Flag03 = true;

            if (Flag01 || Flag02 || Flag03)
                btn_Cure.gameObject.SetActive(true);
            else btn_Cure.gameObject.SetActive(false);
        }

    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))//灵魂离开关闭治疗按钮
        {
            // Exit is not blocked by theFlag, so leaving always hides the button and clears the
            // range.
            btn_Cure.gameObject.SetActive(false);
            GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetCureRange("no");
        }
    }
}
