/*
 * Runs map 06: restores the player's position from CP_Cure, then shows one of four lit trees, or
 * On00 when none, from the single value in Cure_MapMess06. Unlike map 05, curing a tree replaces
 * the stored value instead of adding to it, so only the latest cured tree stays lit. Energy
 * refills one point per five seconds, but only while Cure06HColl has set houseFlag to 1. Delivery
 * unlocks when the stored value is "4" and leads to map 07 through the transition scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public class CureMap06 : MonoBehaviour
{
    //体力条
    public UltimateStatusBar EnergyBar;

    //治疗按钮
    public Button cureBtn;
    /// <summary>
    /// Set by CureColl06 triggers to the tree's digit; "0" makes the cure handler ignore clicks.
    /// </summary>
    public string treeIndex = "0";

    //交付按钮
    public Button deliveryBtn;

    //NPC按钮
    public Button NPCBtn;
    public Button NPCBtnClose;
    public GameObject panel_NPC;

    //交付任务
    //任务信息显示
    public Text text_progress;
    public Button btn_enabel;
    public Button btn_disable;

    public GameObject panel_delivery;
    public Button panel_delivery_close;
    public GameObject panel_delivery_Confirm;
    public Button btn_OK;
    public Button btn_cancel;

    //树木
    public GameObject On00;
    public GameObject On01;
    public GameObject On02;
    public GameObject On03;
    public GameObject On04;

    public GameObject Effect01;
    private GameObject thePlayer;

    private float cureEnergyCD;
    private float currentEnergyValue;

    /// <summary>
    /// 1 while the player is inside the Cure06HColl trigger; Update refills energy only then.
    /// </summary>
    public int houseFlag;

    public GameObject theSound;


    void Start()
    {
        //位置初始化
        GameObject player = GameObject.FindWithTag("Player");
        GameObject thePlayerCamera = Camera.main.gameObject;

        string prefString = PlayerPrefs.GetString("CP_Cure");
        CurrentPosition currentPosition = JsonConvert.DeserializeObject<CurrentPosition>(prefString);

        // Player and main camera are both moved to the saved coordinates; the stored yaw sets the
        // player's rotation.
        player.transform.localPosition = new Vector3(currentPosition.poX, currentPosition.poY, currentPosition.poZ);
        player.transform.localRotation = Quaternion.Euler(0, currentPosition.roY, 0);
        thePlayerCamera.transform.localPosition = new Vector3(currentPosition.poX, currentPosition.poY, currentPosition.poZ);
        player.GetComponent<CurePlayer>().SetCameraTargetX(currentPosition.cameraY);

        //初始化
        treeIndex = "0";
        // Starts at 0 on each load, so no refill happens until the player enters that trigger.
        houseFlag = 0;

        //读取
        currentEnergyValue = PlayerPrefs.GetFloat("CureEnergy");
        EnergyBar.UpdateStatus(currentEnergyValue, 6);

        thePlayer = GameObject.FindWithTag("Player");

        // A full bar lights the player's staff effect on load.
        if (currentEnergyValue >= 6)
        {
            thePlayer.GetComponent<CurePlayer>().SetStaffEffect(true);
        }
        else
        {
            thePlayer.GetComponent<CurePlayer>().SetStaffEffect(false);
        }

        //读取
        if (!PlayerPrefs.HasKey("Cure_MapMess06"))
        {
            // "0" means no tree lit yet.
            PlayerPrefs.SetString("Cure_MapMess06", "0"); //记录标记
        }

        string mapMess = PlayerPrefs.GetString("Cure_MapMess06");

        //显示已经点亮的树木
        if (mapMess == "0")
        {
            On01.SetActive(false);
            On02.SetActive(false);
            On03.SetActive(false);
            On04.SetActive(false);
            On00.SetActive(true);
        }
        else if (mapMess == "1")
        {
            On01.SetActive(true);
            On02.SetActive(false);
            On03.SetActive(false);
            On04.SetActive(false);
            On00.SetActive(false);
        }
        else if (mapMess == "2")
        {
            On01.SetActive(false);
            On02.SetActive(true);
            On03.SetActive(false);
            On04.SetActive(false);
            On00.SetActive(false);
        }
        else if (mapMess == "3")
        {
            On01.SetActive(false);
            On02.SetActive(false);
            On03.SetActive(true);
            On04.SetActive(false);
            On00.SetActive(false);
        }
        else if (mapMess == "4")
        {
            On01.SetActive(false);
            On02.SetActive(false);
            On03.SetActive(false);
            On04.SetActive(true);
            On00.SetActive(false);
        }

        //治疗
        cureBtn.onClick.AddListener(() =>
        {
            if (treeIndex != "0")
            {
                //攻击
                thePlayer.GetComponent<CurePlayer>().CureSkill();
                cureBtn.gameObject.SetActive(false);

                // Overwrites the record with this tree's digit, e.g. curing tree 3 after tree 1
                // stores "3" and tree 1 goes dark.
                PlayerPrefs.SetString("Cure_MapMess06", treeIndex);

                theSound.GetComponent<AudioSource>().Play();

                // Every tree uses the same Effect01, shown for two seconds, and then only the
                // cured tree's On object stays active.
                if (treeIndex == "1")
                {
                    Effect01.SetActive(true);
                    StartCoroutine(CureEffectClose(Effect01));

                    On01.SetActive(true);
                    On02.SetActive(false);
                    On03.SetActive(false);
                    On04.SetActive(false);
                    On00.SetActive(false);
                }
                else if (treeIndex == "2")
                {
                    Effect01.SetActive(true);
                    StartCoroutine(CureEffectClose(Effect01));
                    
                    On01.SetActive(false);
                    On02.SetActive(true);
                    On03.SetActive(false);
                    On04.SetActive(false);
                    On00.SetActive(false);
                }
                else if (treeIndex == "3")
                {
                    Effect01.SetActive(true);
                    StartCoroutine(CureEffectClose(Effect01));
                    
                    On01.SetActive(false);
                    On02.SetActive(false);
                    On03.SetActive(true);
                    On04.SetActive(false);
                    On00.SetActive(false);
                }
                else if (treeIndex == "4")
                {
                    Effect01.SetActive(true);
                    StartCoroutine(CureEffectClose(Effect01));
                    
                    On01.SetActive(false);
                    On02.SetActive(false);
                    On03.SetActive(false);
                    On04.SetActive(true);
                    On00.SetActive(false);
                }

                EnergyBar.UpdateStatus(0, 6);
                // Zeroing the field and CureEnergy lets Update start refilling, provided houseFlag
                // is 1.
                currentEnergyValue = 0;

                PlayerPrefs.SetFloat("CureEnergy", 0);

                thePlayer.GetComponent<CurePlayer>().SetStaffEffect(false);
            }
        }
        );

        //交付任务按钮
        deliveryBtn.onClick.AddListener(() =>
        {

            string currentMess = PlayerPrefs.GetString("Cure_MapMess06");
            // Shows the stored digit as the count, e.g. "2 / 4" after tree 2 was the last one
            // cured.
            text_progress.text = "任务进度：" + currentMess + " / 4";

            // Only a stored "4" shows the working deliver button; any other value shows the
            // disabled one.
            if (currentMess == "4")
            {
                btn_enabel.gameObject.SetActive(true);
                btn_disable.gameObject.SetActive(false);
            }
            else
            {
                btn_enabel.gameObject.SetActive(false);
                btn_disable.gameObject.SetActive(true);
            }

            panel_delivery.SetActive(true);
        }
        );

        panel_delivery_close.onClick.AddListener(() =>
        {
            panel_delivery.SetActive(false);
        }
        );

        // Opens the confirmation step; btn_OK there performs the move.
        btn_enabel.onClick.AddListener(() =>
        {
            panel_delivery.SetActive(false);
            panel_delivery_Confirm.SetActive(true);
        }
        );

        btn_cancel.onClick.AddListener(() =>
        {
            panel_delivery_Confirm.SetActive(false);
        }
        );

        btn_OK.onClick.AddListener(() =>
        {

            // Saves the map 07 start to CP_Cure and a return spot to RP_Cure, names Map07 in
            // NextScenesName and loads the transition scene.
            CurrentPosition nextPosition = new CurrentPosition("Cure_Assets/Scenes/Map07/Map07", 9.8f, 0.5f, -25.66f, 90f, 90f);

            ReturnCityPosition returnCityPosition = new ReturnCityPosition("Cure_Assets/Scenes/Map07/Map07", 9.8f, 0.5f, -25.66f, 90f);

            PlayerPrefs.SetString("CP_Cure", JsonConvert.SerializeObject(nextPosition));
            PlayerPrefs.SetString("RP_Cure", JsonConvert.SerializeObject(returnCityPosition));
            PlayerPrefs.SetString("NextScenesName", "Cure_Assets/Scenes/Map07/Map07");

            SceneManager.LoadScene("Cure_Assets/Scenes/Common/TransitionScene");
        }
        );

        //NPC按钮
        NPCBtn.onClick.AddListener(() =>
        {
            panel_NPC.SetActive(true);
        }
        );

        NPCBtnClose.onClick.AddListener(() =>
        {
            panel_NPC.SetActive(false);
        }
        );
    }

    //一个协程 等待特定时间 但并不影响正常逻辑，且之后还会回到代码之前停止的地方继续运行。
    IEnumerator CureEffectClose(GameObject cure_Effect)
    {
        yield return new WaitForSeconds(2);
        cure_Effect.SetActive(false);
    }

    void Update()
    {
        // Both conditions are needed: outside the house trigger or at full energy the timer does
        // not advance and keeps its value.
        if (houseFlag == 1 && currentEnergyValue < 6)
        {
            if (cureEnergyCD < 5)
            {
                cureEnergyCD += Time.deltaTime;
            }
            else
            {
                //能量恢复
                cureEnergyCD = 0;

                float tempCureEnergy = PlayerPrefs.GetFloat("CureEnergy");
                // Adds one to the saved CureEnergy and stores the total in both places; e.g. 5
                // becomes 6, which lights the staff effect below.
                currentEnergyValue = tempCureEnergy + 1;
                PlayerPrefs.SetFloat("CureEnergy", currentEnergyValue);

                EnergyBar.UpdateStatus(currentEnergyValue, 6);

                if (currentEnergyValue >= 6)
                {
                    thePlayer.GetComponent<CurePlayer>().SetStaffEffect(true);
                }
            }
        }
    }
}
