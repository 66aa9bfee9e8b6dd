/*
 * Runs the life tree cure. If the tree is not yet cured when a Player-tagged collider enters, it
 * registers the range Final_Life_Tree. It then shows the cure button if any of the spirit's three
 * skin keys is 2. Pressing the button checks the spirit's F03 task string. At "2" it heals the
 * tree, plays the effect and sound, stores "3", sets the progress text and shows the cure tip. For
 * any other value it opens the tip panel, shows the portal and stores "1". After a successful
 * cure, a coroutine hides the effect, resets the range to "no" and turns this object off after two
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LifeTreeCureColl : MonoBehaviour
{
    public Button btn_Cure;
    public GameObject cure_Effect;
    public GameObject theSound;
    public GameObject Tree_Droop;
    public GameObject Tree_Health;
    public Text TaskText;
    public GameObject chuansongmen;
    public GameObject cureTips;
    public GameObject TipsPanel;
    private bool theFlag;//灵魂击中标志
    /// <summary>
    /// Task key chosen in Start from CurrentSpiritIndex. Its value is kept as a string, not an int.
    /// </summary>
    string Task01String = "";

    IEnumerator Hide_Cure_Effect()
    {
        yield return new WaitForSeconds(2f);
        cure_Effect.SetActive(false);
        GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetCureRange("no");
        gameObject.SetActive(false);

    }
    private void Start()
    {
        theFlag = false;//灵魂复活击中标志

        int Index = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (Index == 0)
            Task01String = "Task_Feather_F03_01";
        else if (Index == 1)
            Task01String = "Task_Snow_F03_01";
        else if (Index == 2)
            Task01String = "Task_Clover_F03_01";

        btn_Cure.onClick.AddListener(delegate ()//治疗按钮事件绑定
        {
            // The value is compared as a string, and a missing key reads as empty. Only "2" leads
            // to the cure.
            if (PlayerPrefs.GetString(Task01String) == "2")
            {
                theFlag = true;
                btn_Cure.gameObject.SetActive(false);
                cure_Effect.SetActive(true);
                StartCoroutine(Hide_Cure_Effect());
                theSound.GetComponent<AudioSource>().Play();
                Tree_Droop.SetActive(false);
                Tree_Health.SetActive(true);
                //任务01信息记录
                PlayerPrefs.SetString(Task01String, "3");
                TaskText.text = "任务进度：1/1";


                cureTips.SetActive(false);
                cureTips.SetActive(true);
                cureTips.GetComponent<MyTips>().HideTips();
            }
            else
            {
                // Every other value, including a missing key, writes "1" and leaves theFlag false,
                // so the button can show again on the next entry.
                TipsPanel.SetActive(true);
                chuansongmen.SetActive(true);
                PlayerPrefs.SetString(Task01String, "1");
            }


        });
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !theFlag)
        {
            // The range name is fixed here rather than set from the Inspector. OnTriggerExit and
            // the coroutine reset it to "no".
            GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetCureRange("Final_Life_Tree");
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


            // A skin key counts only when it exists and equals 2, and any one of the three shows
            // the button.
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
            btn_Cure.gameObject.SetActive(false);
            GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetCureRange("no");
        }
    }
}
