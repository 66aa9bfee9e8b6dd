/*
 * Runs the Map04 scene, which has six cure points, five of them paired with a rail that turns into
 * a flower road once cured. On start it places the player and camera from CP_Cure and rebuilds
 * cured points from the Cure_MapMess04 string. CureColl04 triggers set treeIndex, and the cure
 * button spends all CureEnergy and appends that index to the string. The delivery window unlocks
 * at six characters, and confirming it saves a Map05 start position and loads the transition
 * scene. Energy refills by one about every seven seconds up to 6.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using System.Collections;

public class CureMap04 : MonoBehaviour
{
    /*治癒值-------------------------------------------*/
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

    /*路-------------------------------------------*/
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
    /// <summary>
    /// Flower roads 1 to 5 appear once the matching point is cured, and Rails 1 to 5 are shown
    /// until then; index 6 has no road or rail.
    /// </summary>
    public GameObject FlowerRoad01;
    public GameObject FlowerRoad02;
    public GameObject FlowerRoad03;
    public GameObject FlowerRoad04;
    public GameObject FlowerRoad05;
    public GameObject Rails_01;
    public GameObject Rails_02;
    public GameObject Rails_03;
    public GameObject Rails_04;
    public GameObject Rails_05;

    /*角色-------------------------------------------*/
    GameObject thePlayer;                      //角色parent

    /*治癒值-------------------------------------------*/
    float cureEnergyCD;                        //冷卻時間計時
    /// <summary>
    /// Mirrors the stored CureEnergy value; refilling stops at 6.
    /// </summary>
    float currentEnergyValue;                  //目前治癒值
    /// <summary>
    /// CureColl04 triggers write their cureIndex here on entry and "0" on exit, and the cure button
    /// does nothing while it is "0".
    /// </summary>
    public string treeIndex = "0";           //治癒樹Index
    /*任務成功音效-------------------------------------------*/
    public GameObject theSound;

    /*打噠系統Start Function用-------------------------------------------*/
    void Start()
    {
        /*打噠換地圖*/
        GameObject thePlayer = GameObject.FindGameObjectWithTag("Player");
        GameObject theCamera = Camera.main.gameObject;
        // CP_Cure must hold a serialized CurrentPosition, written either by CureMap03's confirm
        // button or by a CureMap04CP checkpoint in this scene.
        CurrentPosition PlayerPosition = JsonConvert.DeserializeObject<CurrentPosition>(PlayerPrefs.GetString("CP_Cure"));
        thePlayer.transform.localPosition = new Vector3(PlayerPosition.poX, PlayerPosition.poY, PlayerPosition.poZ);
        thePlayer.transform.localRotation = Quaternion.Euler(0, PlayerPosition.roY, 0);

        theCamera.transform.localPosition = new Vector3(PlayerPosition.poX, PlayerPosition.poY, PlayerPosition.poZ);
        // The camera starts at the player's saved point, and the saved camera angle is passed on
        // to CurePlayer.
        thePlayer.GetComponent<CurePlayer>().SetCameraTargetX(PlayerPosition.cameraY);

        /*治癒值*/
        treeIndex = "0";
        currentEnergyValue = PlayerPrefs.GetFloat("CureEnergy");
        EnergyBar.UpdateStatus(currentEnergyValue, 6);
        // Update uses this field, while the button handlers capture the local variable found at
        // the top of Start.
        this.thePlayer = GameObject.FindWithTag("Player");
        // The staff effect matches stored energy and is on only at 6 or more.
        if (currentEnergyValue >= 6)
        {
            thePlayer.GetComponent<CurePlayer>().SetStaffEffect(true);
        }
        else
        {
            thePlayer.GetComponent<CurePlayer>().SetStaffEffect(false);
        }

        /*路*/
        if (!PlayerPrefs.HasKey("Cure_MapMess04"))
        {
            PlayerPrefs.SetString("Cure_MapMess04", "");
        }
        string tempString = PlayerPrefs.GetString("Cure_MapMess04");

        // A point counts as cured if its digit appears anywhere in the string; for example "24"
        // shows roads 2 and 4 and rails 1, 3 and 5.
        if (tempString.IndexOf("1") != -1)
        {
            On01.SetActive(true);
            Off01.SetActive(false);
            FlowerRoad01.SetActive(true);
            Rails_01.SetActive(false);
        }
        else
        {
            On01.SetActive(false);
            Off01.SetActive(true);
            FlowerRoad01.SetActive(false);
            Rails_01.SetActive(true);
        }
        if (tempString.IndexOf("2") != -1)
        {
            On02.SetActive(true);
            Off02.SetActive(false);
            FlowerRoad02.SetActive(true);
            Rails_02.SetActive(false);
        }
        else
        {
            On02.SetActive(false);
            Off02.SetActive(true);
            FlowerRoad02.SetActive(false);
            Rails_02.SetActive(true);
        }
        if (tempString.IndexOf("3") != -1)
        {
            On03.SetActive(true);
            Off03.SetActive(false);
            FlowerRoad03.SetActive(true);
            Rails_03.SetActive(false);
        }
        else
        {
            On03.SetActive(false);
            Off03.SetActive(true);
            FlowerRoad03.SetActive(false);
            Rails_03.SetActive(true);
        }
        if (tempString.IndexOf("4") != -1)
        {
            On04.SetActive(true);
            Off04.SetActive(false);
            FlowerRoad04.SetActive(true);
            Rails_04.SetActive(false);
        }
        else
        {
            On04.SetActive(false);
            Off04.SetActive(true);
            FlowerRoad04.SetActive(false);
            Rails_04.SetActive(true);
        }
        if (tempString.IndexOf("5") != -1)
        {
            On05.SetActive(true);
            Off05.SetActive(false);
            FlowerRoad05.SetActive(true);
            Rails_05.SetActive(false);
        }
        else
        {
            On05.SetActive(false);
            Off05.SetActive(true);
            FlowerRoad05.SetActive(false);
            Rails_05.SetActive(true);
        }
        // Index 6 has no road or rail pair, so only its On and Off objects are set.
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
            // Pressing the button with no point in range changes nothing.
            if (treeIndex != "0")
            {
                thePlayer.GetComponent<CurePlayer>().CureSkill();
                cureBtn.gameObject.SetActive(false);
                string tempSting = PlayerPrefs.GetString("Cure_MapMess04");
                // Appends the index; for example "24" becomes "245", and the delivery window
                // counts progress by this length.
                tempSting = tempSting + treeIndex;
                PlayerPrefs.SetString("Cure_MapMess04", tempSting);
                /*音效*/
                theSound.GetComponent<AudioSource>().Play();
                /*階段*/
                if (treeIndex == "1")
                {
                    Effect01.SetActive(true);
                    StartCoroutine(Wait(Effect01)); //特效倒數
                    Off01.SetActive(false);
                    On01.SetActive(true);
                    FlowerRoad01.SetActive(true);
                    Rails_01.SetActive(false);
                }
                else if (treeIndex == "2")
                {
                    Effect02.SetActive(true);
                    StartCoroutine(Wait(Effect02)); //特效倒數
                    Off02.SetActive(false);
                    On02.SetActive(true);
                    FlowerRoad02.SetActive(true);
                    Rails_02.SetActive(false);
                }
                else if (treeIndex == "3")
                {
                    Effect03.SetActive(true);
                    StartCoroutine(Wait(Effect03)); //特效倒數
                    Off03.SetActive(false);
                    On03.SetActive(true);
                    FlowerRoad03.SetActive(true);
                    Rails_03.SetActive(false);
                }
                else if (treeIndex == "4")
                {
                    Effect04.SetActive(true);
                    StartCoroutine(Wait(Effect04)); //特效倒數
                    Off04.SetActive(false);
                    On04.SetActive(true);
                    FlowerRoad04.SetActive(true);
                    Rails_04.SetActive(false);
                }
                else if (treeIndex == "5")
                {
                    Effect05.SetActive(true);
                    StartCoroutine(Wait(Effect05)); //特效倒數
                    Off05.SetActive(false);
                    On05.SetActive(true);
                    FlowerRoad05.SetActive(true);
                    Rails_05.SetActive(false);
                }
                else if (treeIndex == "6")
                {
                    Effect06.SetActive(true);
                    StartCoroutine(Wait(Effect06)); //特效倒數
                    Off06.SetActive(false);
                    On06.SetActive(true);
                }
                // Curing spends all energy. The index, the bar, the field and the stored value
                // return to 0, and the staff effect turns off.
                treeIndex = "0";
                EnergyBar.UpdateStatus(0, 6);
                currentEnergyValue = 0;
                PlayerPrefs.SetFloat("CureEnergy", 0);
                thePlayer.GetComponent<CurePlayer>().SetStaffEffect(false);
            }
        });
        deliveryBtn.onClick.AddListener(() =>
        {
            // Progress is the stored string's length; for example "245" shows 3 / 6. Only a length
            // of 6 or more shows the enable button.
            string tempString = PlayerPrefs.GetString("Cure_MapMess04");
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
            // Map05 starts the player at (104.25, 0.1, -55.67) with rotation 0 and camera angle 0.
            CurrentPosition currentPosition = new CurrentPosition("Cure_Assets/Scenes/Map05/Map05", 104.25f, 0.1f, -55.67f, 0f, 0f);
            ReturnCityPosition returPosition = new ReturnCityPosition("Cure_Assets/Scenes/Map05/Map05", 104.25f, 0.1f, -55.67f, 0f);

            string CPosition = JsonConvert.SerializeObject(currentPosition);
            string RPosition = JsonConvert.SerializeObject(returPosition);
            // Both positions are written before the scene change.
            PlayerPrefs.SetString("CP_Cure", CPosition);
            PlayerPrefs.SetString("RP_Cure", RPosition);
            /*ChangeScenes傳參數*/
            PlayerPrefs.SetString("NextScenesName", "Cure_Assets/Scenes/Map05/Map05");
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
            // A seven-second timer makes each point take just over seven seconds, so an empty bar
            // fills in about 42 seconds.
            if (cureEnergyCD < 7)
            {
                cureEnergyCD += Time.deltaTime;
                return;
            }
            cureEnergyCD = 0;
            float tempCureEnergy = PlayerPrefs.GetFloat("CureEnergy");
            // Builds on the stored value and writes it back, keeping PlayerPrefs, the field and
            // the bar equal.
            currentEnergyValue = tempCureEnergy + 1;
            PlayerPrefs.SetFloat("CureEnergy", currentEnergyValue);
            EnergyBar.UpdateStatus(currentEnergyValue, 6);
            // At 6, the cure button appears if the player is already standing at a point, and
            // refilling stops.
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
