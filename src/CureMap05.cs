/*
 * Runs map 05: it restores the player's saved position from CP_Cure, shows each of six trees as
 * healed or not from the digits in Cure_MapMess05, and wires the UI buttons. Tree triggers write
 * treeIndex and show cureBtn, and a click heals that tree, records its digit and spends the full
 * energy bar. Update refills energy one point per five seconds up to 6, saved in CureEnergy.
 * Delivering once all six digits are stored writes the map 06 start and loads the transition
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public class CureMap05 : MonoBehaviour
{
    //体力条
    public UltimateStatusBar EnergyBar;

    //治疗按钮
    public Button cureBtn;
    /// <summary>
    /// Digit string of the tree the player stands at, set by the tree triggers; "0" means none and
    /// disables the cure handler.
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
    private GameObject thePlayer;

    /// <summary>
    /// Seconds accumulated toward the next energy point; reset to 0 after each point.
    /// </summary>
    private float cureEnergyCD;
    /// <summary>
    /// Mirror of the saved CureEnergy value, 0 to 6; Update stops refilling once it reaches 6.
    /// </summary>
    private float currentEnergyValue;

    public GameObject theSound;

    void Start()
    {
        //位置初始化
        GameObject player = GameObject.FindWithTag("Player");
        GameObject thePlayerCamera = Camera.main.gameObject;

        string prefString = PlayerPrefs.GetString("CP_Cure");
        // CP_Cure must hold a CurrentPosition JSON, such as the one btn_OK writes for the next
        // map; its coordinates place both player and main camera.
        CurrentPosition currentPosition = JsonConvert.DeserializeObject<CurrentPosition>(prefString);

        player.transform.localPosition = new Vector3(currentPosition.poX, currentPosition.poY, currentPosition.poZ);
        player.transform.localRotation = Quaternion.Euler(0, currentPosition.roY, 0);
        thePlayerCamera.transform.localPosition = new Vector3(currentPosition.poX, currentPosition.poY, currentPosition.poZ);
        player.GetComponent<CurePlayer>().SetCameraTargetX(currentPosition.cameraY);

        //初始化
        treeIndex = "0";

        //读取
        currentEnergyValue = PlayerPrefs.GetFloat("CureEnergy");
        // The bar is drawn out of a maximum of 6; PlayerPrefs.GetFloat returns 0 for a key never
        // set, giving an empty bar.
        EnergyBar.UpdateStatus(currentEnergyValue, 6);

        thePlayer = GameObject.FindWithTag("Player");

        // A full bar lights the staff effect, matching what Update does when energy first reaches
        // 6.
        if (currentEnergyValue >= 6)
        {
            thePlayer.GetComponent<CurePlayer>().SetStaffEffect(true);
        }
        else
        {
            thePlayer.GetComponent<CurePlayer>().SetStaffEffect(false);
        }


        //读取
        if (!PlayerPrefs.HasKey("Cure_MapMess05"))
        {
            PlayerPrefs.SetString("Cure_MapMess05", "");
        }

        string mapMess05 = PlayerPrefs.GetString("Cure_MapMess05");

        // Each healed tree's digit is appended once to the record, so a tree counts as healed when
        // its digit appears anywhere; e.g. "253" lights trees 2, 3 and 5 and leaves 1, 4 and 6
        // unhealed.
        if (mapMess05.IndexOf("1") != -1)
        {
            On01.SetActive(true);
            Off01.SetActive(false);
        }
        else
        {
            On01.SetActive(false);
            Off01.SetActive(true);
        }

        if (mapMess05.IndexOf("2") != -1)
        {
            On02.SetActive(true);
            Off02.SetActive(false);
        }
        else
        {
            On02.SetActive(false);
            Off02.SetActive(true);
        }

        if (mapMess05.IndexOf("3") != -1)
        {
            On03.SetActive(true);
            Off03.SetActive(false);
        }
        else
        {
            On03.SetActive(false);
            Off03.SetActive(true);
        }

        if (mapMess05.IndexOf("4") != -1)
        {
            On04.SetActive(true);
            Off04.SetActive(false);
        }
        else
        {
            On04.SetActive(false);
            Off04.SetActive(true);
        }

        if (mapMess05.IndexOf("5") != -1)
        {
            On05.SetActive(true);
            Off05.SetActive(false);
        }
        else
        {
            On05.SetActive(false);
            Off05.SetActive(true);
        }

        if (mapMess05.IndexOf("6") != -1)
        {
            On06.SetActive(true);
            Off06.SetActive(false);
        }
        else
        {
            On06.SetActive(false);
            Off06.SetActive(true);
        }

        //治疗
        cureBtn.onClick.AddListener(() =>
        {
            // Does nothing unless a tree trigger has set treeIndex.
            if (treeIndex != "0")
            {
                //攻击
                thePlayer.GetComponent<CurePlayer>().CureSkill();
                cureBtn.gameObject.SetActive(false);

                //读取
                string mapMess = PlayerPrefs.GetString("Cure_MapMess05");
                // Appending only missing digits keeps each tree counted once, so the record's
                // length equals the number of healed trees.
                if (mapMess.IndexOf(treeIndex) == -1)
                {
                    mapMess += treeIndex;
                }
                PlayerPrefs.SetString("Cure_MapMess05", mapMess);

                theSound.GetComponent<AudioSource>().Play();

                // Lights the tree's healing effect for two seconds via CureEffectClose and swaps
                // it from its Off object to its On object.
                if (treeIndex == "1")
                {
                    Effect01.SetActive(true);
                    StartCoroutine(CureEffectClose(Effect01));
                    Off01.SetActive(false);
                    On01.SetActive(true);
                }
                else if (treeIndex == "2")
                {
                    Effect02.SetActive(true);
                    StartCoroutine(CureEffectClose(Effect02));
                    Off02.SetActive(false);
                    On02.SetActive(true);
                }
                else if (treeIndex == "3")
                {
                    Effect03.SetActive(true);
                    StartCoroutine(CureEffectClose(Effect03));
                    Off03.SetActive(false);
                    On03.SetActive(true);
                }
                else if (treeIndex == "4")
                {
                    Effect04.SetActive(true);
                    StartCoroutine(CureEffectClose(Effect04));
                    Off04.SetActive(false);
                    On04.SetActive(true);
                }
                else if (treeIndex == "5")
                {
                    Effect05.SetActive(true);
                    StartCoroutine(CureEffectClose(Effect05));
                    Off05.SetActive(false);
                    On05.SetActive(true);
                }
                else if (treeIndex == "6")
                {
                    Effect06.SetActive(true);
                    StartCoroutine(CureEffectClose(Effect06));
                    Off06.SetActive(false);
                    On06.SetActive(true);
                }

                // Clearing the index makes further clicks do nothing until the player re-enters a
                // tree trigger.
                treeIndex = "0";

                EnergyBar.UpdateStatus(0, 6);
                // Zeroing the field as well as CureEnergy restarts the refill in Update, which
                // checks the field.
                currentEnergyValue = 0;

                PlayerPrefs.SetFloat("CureEnergy", 0);

                thePlayer.GetComponent<CurePlayer>().SetStaffEffect(false);
            }
        }
        );

        //交付任务按钮
        deliveryBtn.onClick.AddListener(() =>
        {

            string mapMess = PlayerPrefs.GetString("Cure_MapMess05");
            // Progress is the record's length, e.g. "1425" shows 4 / 6 and the disabled button.
            text_progress.text = "任务进度：" + mapMess.Length + " / 6";

            // Only with all six digits stored is the working deliver button shown; otherwise its
            // disabled twin takes its place.
            if (mapMess.Length >= 6)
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

        // Delivery takes two steps: this opens the confirmation panel, whose OK button does the
        // scene change.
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

            // Writes the map 06 start to CP_Cure, which that map's Start reads, and a return spot
            // to RP_Cure, then goes through the transition scene with Map06 named in
            // NextScenesName.
            CurrentPosition nextPosition = new CurrentPosition("Cure_Assets/Scenes/Map06/Map06", -11.5f, 0.1f, -20f, 28f, 28f);

            ReturnCityPosition returnCityPosition = new ReturnCityPosition("Cure_Assets/Scenes/Map06/Map06", -11.5f, 0.1f, -20f, 28f);

            PlayerPrefs.SetString("CP_Cure", JsonConvert.SerializeObject(nextPosition));
            PlayerPrefs.SetString("RP_Cure", JsonConvert.SerializeObject(returnCityPosition));
            PlayerPrefs.SetString("NextScenesName", "Cure_Assets/Scenes/Map06/Map06");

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
        // Refill runs only while energy is below 6, adding one point per five seconds of play;
        // from 0 a full bar takes about 30 seconds.
        if (currentEnergyValue < 6)
        {
            if (cureEnergyCD < 5)
            {
                cureEnergyCD += Time.deltaTime;
            }
            else
            {
                cureEnergyCD = 0;

                // Reads the saved value and writes the sum back to both the field and CureEnergy,
                // keeping the two in step.
                float tempCureEnergy = PlayerPrefs.GetFloat("CureEnergy");
                currentEnergyValue = tempCureEnergy + 1;
                PlayerPrefs.SetFloat("CureEnergy", currentEnergyValue);

                EnergyBar.UpdateStatus(currentEnergyValue, 6);

                if (currentEnergyValue >= 6)
                {
                    thePlayer.GetComponent<CurePlayer>().SetStaffEffect(true);

                    // If the player already stands at a tree when the bar fills, the cure button
                    // appears without re-entering the trigger.
                    if(treeIndex != "0") {
                        cureBtn.gameObject.SetActive(true);
                    }
                }
            }
        }
    }
}
