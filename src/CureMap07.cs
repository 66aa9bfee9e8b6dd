/*
 * Runs a map's tree-restoring task. It places the player and camera from the saved "CP_Cure"
 * position and refills a shared energy value over time. A full charge lets the player restore the
 * tree named by treeIndex. Restored trees are remembered as digits appended to the
 * "Cure_MapMess07" string; Start reads that string to switch each On/Off pair, and the delivery
 * panel counts it against 6. Confirming a completed delivery writes Map08 positions to "CP_Cure"
 * and "RP_Cure" and loads the transition scene. Energy lives in "CureEnergy", which CureMap08
 * reads and writes too, so the charge carries between those scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UltimateJoystickPack;
using UnityEngine.UI;
using Newtonsoft.Json;

public class CureMap07 : MonoBehaviour
{
    /// <summary>
    /// 能量条
    /// </summary>
    public UltimateStatusBar EnergyBar;

    /// <summary>
    /// 净化按钮
    /// </summary>
    public Button cureBtn;

    /// <summary>
    /// 交付按钮
    /// </summary>
    public Button deliveryBtn;

    /// <summary>
    /// NPC按钮
    /// </summary>
    public Button NPCBtn;
    public Button NPCBtnClose;

    /// <summary>
    /// NPC对话面板
    /// </summary>
    public GameObject panel_NPC;

    /// <summary>
    /// 任务进度文本
    /// </summary>
    public Text text_progress;

    /// <summary>
    /// 交付确认按钮
    /// </summary>
    public Button btn_enabel;

    /// <summary>
    /// 交付取消按钮
    /// </summary>
    public Button btn_disable;

    /// <summary>
    /// 交付面板
    /// </summary>
    public GameObject panel_delivery;

    /// <summary>
    /// 交付面板关闭按钮
    /// </summary>
    public Button panel_delivery_close;

    /// <summary>
    /// 交付成功确认面板
    /// </summary>
    public GameObject panel_delivery_Confirm;

    /// <summary>
    /// 交付成功确认按钮
    /// </summary>
    public Button btn_OK;

    /// <summary>
    /// 交付成功取消按钮
    /// </summary>
    public Button btn_cancel;

    /// <summary>
    /// (On)1种子经过水管
    /// </summary>
    public GameObject On01;

    /// <summary>
    /// (On)2种子喂鱼
    /// </summary>
    public GameObject On02;

    /// <summary>
    /// (On)3宠物喂食
    /// </summary>
    public GameObject On03;

    /// <summary>
    /// (On)4蜗牛行动受阻
    /// </summary>
    public GameObject On04;

    /// <summary>
    /// (On)5宠物喂食
    /// </summary>
    public GameObject On05;

    /// <summary>
    /// (On)6水窑中的鱼
    /// </summary>
    public GameObject On06;

    /// <summary>
    /// (Off)1种子经过水管
    /// </summary>
    public GameObject Off01;

    /// <summary>
    /// (Off)2种子喂鱼
    /// </summary>
    public GameObject Off02;

    /// <summary>
    /// (Off)3宠物喂食
    /// </summary>
    public GameObject Off03;

    /// <summary>
    /// (Off)4蜗牛行动受阻
    /// </summary>
    public GameObject Off04;

    /// <summary>
    /// (Off)5宠物喂食
    /// </summary>
    public GameObject Off05;

    /// <summary>
    /// (Off)6水窑中的鱼
    /// </summary>
    public GameObject Off06;

    /// <summary>
    /// 1种子经过水管_特效
    /// </summary>
    public GameObject Effect01;

    /// <summary>
    /// 2种子喂鱼_特效
    /// </summary>
    public GameObject Effect02;

    /// <summary>
    /// 3宠物喂食_特效
    /// </summary>
    public GameObject Effect03;

    /// <summary>
    /// 4蜗牛行动受阻_特效
    /// </summary>
    public GameObject Effect04;

    /// <summary>
    /// 5宠物喂食_特效
    /// </summary>
    public GameObject Effect05;

    /// <summary>
    /// 6水窑中的鱼_特效
    /// </summary>
    public GameObject Effect06;

    /// <summary>
    /// Player found by tag in Start; every energy and cure call goes through its CurePlayer
    /// component.
    /// </summary>
    private GameObject thePlayer;
    /// <summary>
    /// Seconds gathered toward the next energy point; it is reset to 0 when a point is granted and
    /// stays frozen while the charge is full.
    /// </summary>
    private float cureEnergyCD;
    /// <summary>
    /// Cached copy of "CureEnergy"; a value of 6 or more counts as a full charge and stops the
    /// timer in Update.
    /// </summary>
    private float currentEnergyValue;
    /// <summary>
    /// Holds the AudioSource played when a tree is restored.
    /// </summary>
    public GameObject theSound;

    /// <summary>
    /// "0" means no tree is selected; any other value is the digit appended to the progress string
    /// and matched against "1" to "6" when the cure button is pressed. Start resets it to "0" each
    /// time the scene begins.
    /// </summary>
    public string treeIndex = "0";

    void Start()
    {
        GameObject currentPlayer = GameObject.FindWithTag("Player");
        GameObject mainCamera = Camera.main.gameObject;

        // Requires "CP_Cure" to hold a serialized CurrentPosition. poX, poY and poZ set the local
        // position of both the player and the camera, roY sets the player's yaw, and cameraY goes
        // to the camera controller through SetCameraTargetX.
        CurrentPosition saveCP = JsonConvert.DeserializeObject <CurrentPosition>(PlayerPrefs.GetString("CP_Cure"));
        
        currentPlayer.transform.localPosition = new Vector3(saveCP.poX, saveCP.poY, saveCP.poZ);
        currentPlayer.transform.localRotation = Quaternion.Euler(0f, saveCP.roY, 0f);

        mainCamera.transform.localPosition = new Vector3(saveCP.poX, saveCP.poY, saveCP.poZ);
        currentPlayer.GetComponent<CurePlayer>().SetCameraTargetX(saveCP.cameraY);

        //是否进入地图弹树
        treeIndex = "0";

        // GetFloat returns 0 when "CureEnergy" has never been written, so a fresh save starts with
        // an empty bar; UpdateStatus is given 6 as the maximum.
        currentEnergyValue = PlayerPrefs.GetFloat("CureEnergy");
        EnergyBar.UpdateStatus(currentEnergyValue, 6f);
        thePlayer = GameObject.FindWithTag("Player");

        // The staff effect shows only at a full charge, the same point at which Update stops
        // adding energy.
        if (currentEnergyValue >= 6f)
        {
            thePlayer.GetComponent<CurePlayer>().SetStaffEffect(true);
        }
        else
        {
            thePlayer.GetComponent<CurePlayer>().SetStaffEffect(false);
        }

        //引入过程存储的树木状态
        if (!PlayerPrefs.HasKey("Cure_MapMess07"))
        {
            // Creates the key with an empty value on the first visit; all later code only reads it
            // or appends to it.
            PlayerPrefs.SetString("Cure_MapMess07", "");
        }

        //显示剩余要复活的树木
        string tempMessage01 = PlayerPrefs.GetString("Cure_MapMess07");

        // Each digit is looked up anywhere in the string, so order does not matter: with "31",
        // trees 1 and 3 show On and the other four show Off.
        if (tempMessage01.IndexOf("1") != -1)
        {
            On01.SetActive(true);
            Off01.SetActive(false);
        }
        else
        {
            On01.SetActive(false);
            Off01.SetActive(true);
        }

        if (tempMessage01.IndexOf("2") != -1)
        {
            On02.SetActive(true);
            Off02.SetActive(false);
        }
        else
        {
            On02.SetActive(false);
            Off02.SetActive(true);
        }

        if (tempMessage01.IndexOf("3") != -1)
        {
            On03.SetActive(true);
            Off03.SetActive(false);
        }
        else
        {
            On03.SetActive(false);
            Off03.SetActive(true);
        }

        if (tempMessage01.IndexOf("4") != -1)
        {
            On04.SetActive(true);
            Off04.SetActive(false);
        }
        else
        {
            On04.SetActive(false);
            Off04.SetActive(true);
        }

        if (tempMessage01.IndexOf("5") != -1)
        {
            On05.SetActive(true);
            Off05.SetActive(false);
        }
        else
        {
            On05.SetActive(false);
            Off05.SetActive(true);
        }

        if (tempMessage01.IndexOf("6") != -1)
        {
            On06.SetActive(true);
            Off06.SetActive(false);
        }
        else
        {
            On06.SetActive(false);
            Off06.SetActive(true);
        }


        // The cure runs only when a tree is selected. Energy is not checked here; Update is the
        // only place in this class that shows this button, and it does so only once the charge is
        // full.
        cureBtn.onClick.AddListener(() =>   
        {
            if (treeIndex != "0")
            {
                thePlayer.GetComponent<CurePlayer>().CureSkill();
                cureBtn.gameObject.SetActive(false);

                //存储剩余要复活的树木
                string tempMessage02 = PlayerPrefs.GetString("Cure_MapMess07");
                // The delivery panel counts characters, so each append raises the shown progress
                // by one: "" then "4" then "42" reads 0, 1 and 2 of 6.
                tempMessage02 += this.treeIndex;
                PlayerPrefs.SetString("Cure_MapMess07", tempMessage02);

                theSound.GetComponent<AudioSource>().Play();

                //坏树恢复
                if (treeIndex == "1")
                {
                    Effect01.SetActive(true);
                    // HideCureEffect turns the effect off after 2 s; it runs on this component, so it
                    // stops if the scene is left first.
                    StartCoroutine(HideCureEffect(Effect01));
                    Off01.SetActive(false);
                    On01.SetActive(true);
                }
                else if (treeIndex == "2")
                {
                    Effect02.SetActive(true);
                    StartCoroutine(HideCureEffect(Effect02));
                    Off02.SetActive(false);
                    On02.SetActive(true);
                }
                else if (treeIndex == "3")
                {
                    Effect03.SetActive(true);
                    StartCoroutine(HideCureEffect(Effect03));
                    Off03.SetActive(false);
                    On03.SetActive(true);
                }
                else if (treeIndex == "4")
                {
                    Effect04.SetActive(true);
                    StartCoroutine(HideCureEffect(Effect04));
                    Off04.SetActive(false);
                    On04.SetActive(true);
                }
                else if (treeIndex == "5")
                {
                    Effect05.SetActive(true);
                    StartCoroutine(HideCureEffect(Effect05));
                    Off05.SetActive(false);
                    On05.SetActive(true);
                }
                else if (treeIndex == "6")
                {
                    Effect06.SetActive(true);
                    StartCoroutine(HideCureEffect(Effect06));
                    Off06.SetActive(false);
                    On06.SetActive(true);
                }

                // Back to no selection, so Update will not show the cure button again until a new
                // tree index is set.
                treeIndex = "0";

                // Energy is cleared in the bar, the cached field and "CureEnergy" together, so a
                // scene change does not bring the spent charge back. cureEnergyCD was left at 0
                // when the last point was granted, so the next point arrives about 5 s after this.
                EnergyBar.UpdateStatus(0f, 6f);
                currentEnergyValue = 0f;
                PlayerPrefs.SetFloat("CureEnergy", 0f);
                thePlayer.GetComponent<CurePlayer>().SetStaffEffect(false);
            }
        });

        //交付事件
        deliveryBtn.onClick.AddListener(() =>
        {
            string tempMess = PlayerPrefs.GetString("Cure_MapMess07");
            // Progress is the length of "Cure_MapMess07", shown against 6; for example, "153"
            // gives 3 / 6.
            text_progress.text = "任务进度：" + tempMess.Length + " / 6";

            // Only one of the two delivery buttons is shown: the confirm button at 6 or more
            // characters, otherwise the disabled one.
            if (tempMess.Length >= 6)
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

        panel_delivery_close.onClick.AddListener(() =>
        {
            panel_delivery.SetActive(false);
        });

        // Confirming only swaps panels; the scene changes later, from btn_OK on the confirmation
        // panel.
        btn_enabel.onClick.AddListener(() =>
        {
            panel_delivery.SetActive(false);
            panel_delivery_Confirm.SetActive(true);
        });

        btn_cancel.onClick.AddListener(() =>
        {
            panel_delivery_Confirm.SetActive(false);
        });

        // Both records point at Map08 with the same coordinates; "CP_Cure" is the record a map's
        // Start, such as CureMap08's, reads to place the player and camera.
        btn_OK.onClick.AddListener(() =>
        {
            //进入分城
            CurrentPosition currentCP = new CurrentPosition("Cure_Assets/Scenes/Map08/Map08", -6.0f, 0.34f, 5.5f, 130f, 130f);
            ReturnCityPosition currentRP = new ReturnCityPosition("Cure_Assets/Scenes/Map08/Map08", -6.0f, 0.34f, 5.5f, 130f);

            PlayerPrefs.SetString("CP_Cure", JsonConvert.SerializeObject(currentCP));
            PlayerPrefs.SetString("RP_Cure", JsonConvert.SerializeObject(currentRP));

            // The destination path is stored in "NextScenesName", and then the common transition
            // scene is loaded instead of Map08 itself.
            PlayerPrefs.SetString("NextScenesName", "Cure_Assets/Scenes/Map08/Map08");
            UnityEngine.SceneManagement.SceneManager.LoadScene("Cure_Assets/Scenes/Common/TransitionScene");

            
        });
        //NPC对话事件
        NPCBtn.onClick.AddListener (() => 
        {
            panel_NPC.SetActive(true);
        });
        NPCBtnClose.onClick.AddListener(() =>
        {
            panel_NPC.SetActive(false);
        });
    }

    /// <summary>
    /// Grants one energy point per cycle. Frames add deltaTime until the sum reaches 5, and the
    /// next frame resets it and adds the point, so each point takes a little over 5 s and an empty
    /// bar fills in about 30 s (6 points).
    /// </summary>
    void Update()
    {
        //随时间进度推动得到净化能量
        if (currentEnergyValue < 6f)
        {
            if (cureEnergyCD < 5f)
            {
                cureEnergyCD  = cureEnergyCD + Time.deltaTime;
            }
            else
            {
                cureEnergyCD = 0;
                // The new value is built from the stored "CureEnergy" rather than the cached field
                // and written back at once, so a partly filled charge survives a scene change.
                float tempEnergyValue = PlayerPrefs.GetFloat("CureEnergy");
                currentEnergyValue = tempEnergyValue + 1;
                PlayerPrefs.SetFloat("CureEnergy", currentEnergyValue);
                EnergyBar.UpdateStatus(currentEnergyValue, 6f);

                if (currentEnergyValue >= 6f)
                {
                    thePlayer.GetComponent<CurePlayer>().SetStaffEffect(true);

                    // At full charge, the cure button is shown here only if a tree is selected at
                    // that moment. Once the charge is full this block stops running, so a tree
                    // selected later does not make this code show the button.
                    if (treeIndex != "0")
                    {
                        cureBtn.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits 2 s of scaled time and then deactivates the effect it was given; curing another tree
    /// starts a separate wait for that tree's effect.
    /// </summary>
    static IEnumerator HideCureEffect(GameObject cure_Effect)
    {

        yield return new WaitForSeconds(2f);
        cure_Effect.SetActive(false);

    }
}
