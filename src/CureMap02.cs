/*
 * Runs a map scene with six curable trees. On start it places the player and camera from the saved
 * CP_Cure position, rebuilds which trees are cured from the Cure_MapMess02 string, and wires the
 * scene's buttons. Energy is stored in PlayerPrefs under CureEnergy; Update raises it by one about
 * every three seconds up to 6, and curing a tree spends all of it. Each cure appends the tree's
 * index to Cure_MapMess02, and the delivery window unlocks once that string reaches six
 * characters. Confirming the delivery saves a Map03 start position and loads the transition scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using System.Collections;

public class CureMap02 : MonoBehaviour
{
    /// <summary>
    /// Every UpdateStatus call in this class passes 6 as the maximum, so the bar always shows
    /// energy out of 6.
    /// </summary>
    public UltimateStatusBar EnergyBar;

    /*導航文章彈出窗按鈕-------------------------------------------*/
    public Button cureBtn;               //治癒樹按鈕
    public Button deliveryBtn;           //小屋按鈕
    public Button NPCBtn;                //角色1按鈕
    public Button NPCBtnClose;           //角色A1按鈕(關閉角色1視窗)

    /*NPC及提示框-------------------------------------------*/
    public GameObject panel_NPC;

    /*傳送門視窗-------------------------------------------*/
    public Text text_progress;               //治癒佔比文字
    public Button btn_enabel;                //啟用按鈕
    public Button btn_disable;               //不啟用按鈕
    public GameObject panel_delivery;        //小屋視窗
    public Button panel_delivery_close;      //關閉小屋視窗按鈕

    /*二次確認按鈕-------------------------------------------*/
    public GameObject panel_delivery_Confirm;      //二次確認視窗
    public Button btn_OK;                          //小屋_確定按鈕
    public Button btn_cancel;                      //小屋_取消按鈕

    /*樹-------------------------------------------*/
    public GameObject On01;
    public GameObject On02;
    public GameObject On03;
    public GameObject On04;
    public GameObject On05;
    public GameObject On06;
    public GameObject Off01;
    public GameObject Off02;
    public GameObject Off03;
    public GameObject Off04;
    public GameObject Off05;
    public GameObject Off06;
    public GameObject Effect01;
    public GameObject Effect02;
    public GameObject Effect03;
    public GameObject Effect04;
    public GameObject Effect05;
    public GameObject Effect06;

    /*任務成功音效-------------------------------------------*/
    public GameObject theSound;

    /*角色-------------------------------------------*/
    GameObject thePlayer;                      //角色parent

    /*治癒值-------------------------------------------*/
    float cureEnergyCD;                        //冷卻時間計時
    /// <summary>
    /// Mirrors the stored CureEnergy value; Update only refills while it is below 6.
    /// </summary>
    float currentEnergyValue;                  //目前治癒值
    /// <summary>
    /// Holds a one-character tree index, where "0" means no tree is in range; the cure button
    /// handler does nothing while it is "0".
    /// </summary>
    public string treeIndex = "0";			   //治癒樹Index

    /*打噠系統Start Function用-------------------------------------------*/
    void Start()
    {
        /*打噠換地圖*/
        GameObject thePlayer = GameObject.FindGameObjectWithTag("Player");
        GameObject theCamera = Camera.main.gameObject;
        // CP_Cure must hold a serialized CurrentPosition, such as the one a confirm button writes
        // before a scene change.
        CurrentPosition PlayerPosition = JsonConvert.DeserializeObject<CurrentPosition>(PlayerPrefs.GetString("CP_Cure"));
        thePlayer.transform.localPosition = new Vector3(PlayerPosition.poX, PlayerPosition.poY, PlayerPosition.poZ);
        thePlayer.transform.localRotation = Quaternion.Euler(0, PlayerPosition.roY, 0);

        // The camera starts at the player's saved point, and the last CurrentPosition value is
        // handed to CurePlayer as the camera angle.
        theCamera.transform.localPosition = new Vector3(PlayerPosition.poX, PlayerPosition.poY, PlayerPosition.poZ);
        thePlayer.GetComponent<CurePlayer>().SetCameraTargetX(PlayerPosition.cameraY);

        /*治癒值*/
        treeIndex = "0";
        currentEnergyValue = PlayerPrefs.GetFloat("CureEnergy");
        EnergyBar.UpdateStatus(currentEnergyValue, 6);
        // Update uses this field, while the button handlers below capture the local variable found
        // at the top of Start; both are looked up by the Player tag.
        this.thePlayer = GameObject.FindWithTag("Player");
        // Restores the staff effect to match energy carried over in PlayerPrefs, which is on only
        // at 6 or more.
        if (currentEnergyValue >= 6)
        {
            thePlayer.GetComponent<CurePlayer>().SetStaffEffect(true);
        }
        else
        {
            thePlayer.GetComponent<CurePlayer>().SetStaffEffect(false);
        }

        /*樹*/
        if (!PlayerPrefs.HasKey("Cure_MapMess02"))
        {
            PlayerPrefs.SetString("Cure_MapMess02", "");
        }
        string tempString = PlayerPrefs.GetString("Cure_MapMess02");

        // A tree counts as cured if its digit appears anywhere in the string, so order does not
        // matter; for example "31" shows trees 1 and 3 cured and the other four uncured.
        if (tempString.IndexOf("1")!=-1)
        {
            On01.SetActive(true);
            Off01.SetActive(false);
        }
        else
        {
            On01.SetActive(false);
            Off01.SetActive(true);
        }
        if (tempString.IndexOf("2") != -1)
        {
            On02.SetActive(true);
            Off02.SetActive(false);
        }
        else
        {
            On02.SetActive(false);
            Off02.SetActive(true);
        }
        if (tempString.IndexOf("3") != -1)
        {
            On03.SetActive(true);
            Off03.SetActive(false);
        }
        else
        {
            On03.SetActive(false);
            Off03.SetActive(true);
        }
        if (tempString.IndexOf("4") != -1)
        {
            On04.SetActive(true);
            Off04.SetActive(false);
        }
        else
        {
            On04.SetActive(false);
            Off04.SetActive(true);
        }
        if (tempString.IndexOf("5") != -1)
        {
            On05.SetActive(true);
            Off05.SetActive(false);
        }
        else
        {
            On05.SetActive(false);
            Off05.SetActive(true);
        }
        if (tempString.IndexOf("6") != -1)
        {
            On06.SetActive(true);
            Off06.SetActive(false);
        }
        else
        {
            On06.SetActive(false);
            Off06.SetActive(true);
        }

        /*導航文章彈出窗按鈕-------------------------------------------*/
        cureBtn.onClick.AddListener(() =>
        {
            // Pressing the button with no tree in range changes nothing.
            if (treeIndex != "0")
            {
                thePlayer.GetComponent<CurePlayer>().CureSkill();
                cureBtn.gameObject.SetActive(false);
                string tempSting = PlayerPrefs.GetString("Cure_MapMess02");
                // Appends the index; for example "31" becomes "312" after tree 2 is cured, and the
                // delivery window counts progress by this length.
                tempSting = tempSting + treeIndex;
                PlayerPrefs.SetString("Cure_MapMess02", tempSting);
                /*音效*/
                theSound.GetComponent<AudioSource>().Play();
                /*階段*/
                if (treeIndex == "1")
                {
                    Effect01.SetActive(true);
                    StartCoroutine(Wait(Effect01)); //特效倒數
                    Off01.SetActive(false);
                    On01.SetActive(true);
                }
                else if (treeIndex == "2")
                {
                    Effect02.SetActive(true);
                    StartCoroutine(Wait(Effect02)); //特效倒數
                    Off02.SetActive(false);
                    On02.SetActive(true);
                }
                else if (treeIndex == "3")
                {
                    Effect03.SetActive(true);
                    StartCoroutine(Wait(Effect03)); //特效倒數
                    Off03.SetActive(false);
                    On03.SetActive(true);
                }
                else if (treeIndex == "4")
                {
                    Effect04.SetActive(true);
                    StartCoroutine(Wait(Effect04)); //特效倒數
                    Off04.SetActive(false);
                    On04.SetActive(true);
                }
                else if (treeIndex == "5")
                {
                    Effect05.SetActive(true);
                    StartCoroutine(Wait(Effect05)); //特效倒數
                    Off05.SetActive(false);
                    On05.SetActive(true);
                }
                else if (treeIndex == "6")
                {
                    Effect06.SetActive(true);
                    StartCoroutine(Wait(Effect06)); //特效倒數
                    Off06.SetActive(false);
                    On06.SetActive(true);
                }
                // Curing spends all energy. The index, the bar, the field and the stored value all
                // return to 0, so Update starts refilling on the next frame.
                treeIndex = "0";
                EnergyBar.UpdateStatus(0, 6);
                currentEnergyValue = 0;
                PlayerPrefs.SetFloat("CureEnergy", 0);
                thePlayer.GetComponent<CurePlayer>().SetStaffEffect(false);
            }
        });
        deliveryBtn.onClick.AddListener(() =>
        {
            // Progress is the stored string's length; for example "312" shows 3 / 6. A length of 6
            // or more shows the enable button, and anything less shows the disabled one.
            string tempString = PlayerPrefs.GetString("Cure_MapMess02");
            text_progress.text = "任务进度：" + tempString.Length + " / 6";
            if (tempString.Length >= 6)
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
        });
        panel_delivery_close.onClick.AddListener(() => //小屋視窗關閉
        {
            panel_delivery.SetActive(false);
        });
        btn_enabel.onClick.AddListener(() => //二次確認視窗(啟用)
        {
            panel_delivery.SetActive(false);
            panel_delivery_Confirm.SetActive(true);

        });
        btn_cancel.onClick.AddListener(() =>  //二次確認視窗關閉(取消)
        {
            panel_delivery_Confirm.SetActive(false);
        });
        btn_OK.onClick.AddListener(() =>   //二次確認視窗開啟(確認)
        {
            // The arguments are scene path, x, y, z, y rotation and camera angle, so Map03 starts
            // the player at (58, 0, -46) with rotation 0.
            CurrentPosition currentPosition = new CurrentPosition("Cure_Assets/Scenes/Map03/Map03", 58, 0, -46, 0, 0);
            ReturnCityPosition returPosition = new ReturnCityPosition("Cure_Assets/Scenes/Map03/Map03", 58, 0, -46, 0);

            string CPosition = JsonConvert.SerializeObject(currentPosition);
            string RPosition = JsonConvert.SerializeObject(returPosition);
            // Both positions are saved before the scene change, so CureMap03.Start finds CP_Cure
            // already written.
            PlayerPrefs.SetString("CP_Cure", CPosition);
            PlayerPrefs.SetString("RP_Cure", RPosition);
            /*ChangeScenes傳參數*/
            PlayerPrefs.SetString("NextScenesName", "Cure_Assets/Scenes/Map03/Map03");
            SceneManager.LoadScene("Cure_Assets/Scenes/Common/TransitionScene");
        });

        /*NPC系統*/
        NPCBtn.onClick.AddListener(() =>
        {
            panel_NPC.SetActive(true);

        });
        NPCBtnClose.onClick.AddListener(() =>
        {
            panel_NPC.SetActive(false);
        });
    }

    /*打噠系統Update Function用-------------------------------------------*/
    void Update()
    {
        /*治癒值系統-------------------------------------------*/
        if (currentEnergyValue < 6)
        {
            // The timer adds frame time until it reaches 3, and the increment happens on the frame
            // after that. Each point therefore takes slightly over three seconds, and an empty bar
            // fills in about 18 seconds.
            if (cureEnergyCD < 3)
            {
                cureEnergyCD += Time.deltaTime;
                return;
            }
            cureEnergyCD = 0;
            // Builds on the stored value and writes it back, which keeps PlayerPrefs, the field
            // and the bar equal.
            float tempCureEnergy = PlayerPrefs.GetFloat("CureEnergy");
            currentEnergyValue = tempCureEnergy + 1;
            PlayerPrefs.SetFloat("CureEnergy", currentEnergyValue);
            EnergyBar.UpdateStatus(currentEnergyValue, 6);
            // Reaching 6 stops refilling. If a tree is already in range, the cure button appears
            // without the player having to leave and re-enter.
            if (currentEnergyValue >= 6)
            {
                thePlayer.GetComponent<CurePlayer>().SetStaffEffect(true);
                if (treeIndex != "0")
                {
                    cureBtn.gameObject.SetActive(true);
                }
            }
        }
    }

    /*特效倒數計秒寫這-------------------------------------------*/
    IEnumerator Wait(GameObject cure_Effect)
    {
        // Hides the given effect two seconds after it was shown; each cure starts its own
        // coroutine.
        yield return new WaitForSeconds(2f);
        cure_Effect.SetActive(false);
    }
}
