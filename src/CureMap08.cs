/*
 * Runs a map's collection task. It places the player and camera from "CP_Cure" and refills the
 * shared "CureEnergy" value over time. Progress is tracked as digits in the "Cure_MapMess08"
 * string: CureColl08 colliders append their timeIndex and call GetTimeSound, and talking to NPC
 * "41" adds "6". CureNpc08 triggers set npcIndex, so the single NPC button opens the matching
 * dialog panel. Delivery compares the string's length with 6 and, when confirmed, turns on the
 * fireworks.
 */
using UnityEngine;
using UltimateJoystickPack;
using UnityEngine.UI;
using Newtonsoft.Json;

public class CureMap08 : MonoBehaviour
{
    /// <summary>
    /// 能量条
    /// </summary>
    public UltimateStatusBar EnergyBar;

    /// <summary>
    /// 交付按钮
    /// </summary>
    public Button deliveryBtn;

    /// <summary>
    /// NPC按钮
    /// </summary>
    public Button NPCBtn;

    /// <summary>
    /// NPC_1关闭按钮
    /// </summary>
    public Button NPC_Close_01;

    /// <summary>
    /// NPC_1对话面板
    /// </summary>
    public GameObject panel_NPC_01;

    /// <summary>
    /// NPC_2关闭按钮
    /// </summary>
    public Button NPC_Close_02;

    /// <summary>
    /// NPC_2对话面板
    /// </summary>
    public GameObject panel_NPC_02;

    /// <summary>
    /// NPC_3关闭按钮
    /// </summary>
    public Button NPC_Close_03;

    /// <summary>
    /// NPC_3对话面板
    /// </summary>
    public GameObject panel_NPC_03;

    /// <summary>
    /// NPC_4关闭按钮
    /// </summary>
    public Button NPC_Close_04;

    /// <summary>
    /// NPC_4对话面板
    /// </summary>
    public GameObject panel_NPC_04;

    /// <summary>
    /// NPC_5关闭按钮
    /// </summary>
    public Button NPC_Close_05;

    /// <summary>
    /// NPC_5对话面板
    /// </summary>
    public GameObject panel_NPC_05;

    /// <summary>
    /// NPC_6关闭按钮
    /// </summary>
    public Button NPC_Close_06;

    /// <summary>
    /// NPC_6对话面板
    /// </summary>
    public GameObject panel_NPC_06;

    /// <summary>
    /// NPC_041关闭按钮
    /// </summary>
    public Button NPC_Close_041;

    /// <summary>
    /// NPC_041对话面板
    /// </summary>
    public GameObject panel_NPC_041;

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
    /// 1去19层
    /// </summary>
    public GameObject Time01;

    /// <summary>
    /// 2去21层
    /// </summary>
    public GameObject Time02;

    /// <summary>
    /// 3去23层
    /// </summary>
    public GameObject Time03;

    /// <summary>
    /// 4到塔顶
    /// </summary>
    public GameObject Time04;

    /// <summary>
    /// 落尘
    /// </summary>
    public GameObject Time05;

    /// <summary>
    /// 已占有的狐狸碰撞区
    /// </summary>
    public GameObject fox_Coll_01;

    /// <summary>
    /// 未占有的狐狸碰撞区
    /// </summary>
    public GameObject fox_Coll_02;

    /// <summary>
    /// 烟花
    /// </summary>
    public GameObject FireWorks;

    /// <summary>
    /// Player found by tag in Start; only its staff effect and camera target are used here.
    /// </summary>
    private GameObject thePlayer;
    /// <summary>
    /// Seconds gathered toward the next energy point; it is reset to 0 when a point is granted.
    /// </summary>
    private float cureEnergyCD;
    private float currentEnergyValue;
    public GameObject theSound;

    /// <summary>
    /// "0" means no NPC is in range; CureNpc08 writes its own index on trigger enter and "0" on
    /// exit, and Start resets it to "0".
    /// </summary>
    public string npcIndex = "0";

    void Start()
    {
        GameObject currentPlayer = GameObject.FindWithTag("Player");
        GameObject mainCamera = Camera.main.gameObject;

        // Requires "CP_Cure" to hold a serialized CurrentPosition; the player and camera take the
        // same position, and cameraY goes to the camera controller.
        CurrentPosition saveCP = JsonConvert.DeserializeObject<CurrentPosition>(PlayerPrefs.GetString("CP_Cure"));

        currentPlayer.transform.localPosition = new Vector3(saveCP.poX, saveCP.poY, saveCP.poZ);
        currentPlayer.transform.localRotation = Quaternion.Euler(0f, saveCP.roY, 0f);

        mainCamera.transform.localPosition = new Vector3(saveCP.poX, saveCP.poY, saveCP.poZ);
        currentPlayer.GetComponent<CurePlayer>().SetCameraTargetX(saveCP.cameraY);

        npcIndex = "0";

        // A missing "CureEnergy" reads as 0; energy carries over from whatever the previous scene
        // stored.
        currentEnergyValue = PlayerPrefs.GetFloat("CureEnergy");
        EnergyBar.UpdateStatus(currentEnergyValue, 6f);
        thePlayer = GameObject.FindWithTag("Player");

        if (currentEnergyValue >= 6f)
        {
            thePlayer.GetComponent<CurePlayer>().SetStaffEffect(true);
        }
        else
        {
            thePlayer.GetComponent<CurePlayer>().SetStaffEffect(false);
        }

        // Creates the progress key with an empty value on the first visit; later code only reads
        // it or appends to it.
        if (!PlayerPrefs.HasKey("Cure_MapMess08"))
        {
            PlayerPrefs.SetString("Cure_MapMess08", "");
        }

        string tempMessage01 = PlayerPrefs.GetString("Cure_MapMess08");

        // Time01 to Time05 are hidden once their digit is in the string, so collected items stay
        // gone on return; for example, "25" hides Time02 and Time05 and shows the other three.
        if (tempMessage01.IndexOf("1") != -1)
        {
            Time01.SetActive(false);
        }
        else
        {
            Time01.SetActive(true);
        }

        if (tempMessage01.IndexOf("2") != -1)
        {
            Time02.SetActive(false);
        }
        else
        {
            Time02.SetActive(true);
        }

        if (tempMessage01.IndexOf("3") != -1)
        {
            Time03.SetActive(false);
        }
        else
        {
            Time03.SetActive(true);
        }

        if (tempMessage01.IndexOf("4") != -1)
        {
            Time04.SetActive(false);
        }
        else
        {
            Time04.SetActive(true);
        }

        if (tempMessage01.IndexOf("5") != -1)
        {
            Time05.SetActive(false);
        }
        else
        {
            Time05.SetActive(true);
        }

        // Digit 6 decides which fox collider is active: fox_Coll_02 when it is present,
        // fox_Coll_01 otherwise. The NPC "41" branch makes the same swap at runtime.
        if (tempMessage01.IndexOf("6") != -1)
        {
            fox_Coll_02.SetActive(true);
            fox_Coll_01.SetActive(false);
        }
        else
        {
            fox_Coll_02.SetActive(false);
            fox_Coll_01.SetActive(true);
        }


        //交付事件
        deliveryBtn.onClick.AddListener(() =>
        {
            string tempMess = PlayerPrefs.GetString("Cure_MapMess08");
            // Progress is the length of "Cure_MapMess08" shown against 6; for example, "1346"
            // gives 4 / 6.
            text_progress.text = "任务进度：" + tempMess.Length + " / 6";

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

        // Unlike CureMap07, confirming here does not change scene: it closes the delivery panel
        // and activates FireWorks.
        btn_enabel.onClick.AddListener(() =>
        {
            panel_delivery.SetActive(false);
            FireWorks.SetActive(true);

        });

        //NPC对话事件
        NPCBtn.onClick.AddListener(() =>
        {
            // Dispatches on npcIndex as left by the last CureNpc08 trigger; "0" or any unlisted
            // value opens nothing.
            if (npcIndex == "1")
            {
                panel_NPC_01.SetActive(true);
            }
            else if (npcIndex == "2")
            {
                panel_NPC_02.SetActive(true);
            }
            else if (npcIndex == "3")
            {
                panel_NPC_03.SetActive(true);
            }
            else if (npcIndex == "4")
            {
                panel_NPC_04.SetActive(true);
            }
            else if (npcIndex == "5")
            {
                panel_NPC_05.SetActive(true);
            }
            else if (npcIndex == "6")
            {
                panel_NPC_06.SetActive(true);
            }
            else if (npcIndex == "41")
            {
                // NPC "41" opens its panel and records the fox step once as digit 6 in the same
                // progress string.
                panel_NPC_041.SetActive(true);

                string tempMessage02 = PlayerPrefs.GetString("Cure_MapMess08");
                if (tempMessage02.IndexOf("6") == -1)
                {
                    tempMessage02 += "6";
                }
                PlayerPrefs.SetString("Cure_MapMess08", tempMessage02);

                theSound.GetComponent<AudioSource>().Play();

                // This is the same fox collider state that Start sets up when digit 6 is found, so
                // the area looks the same after a reload.
                fox_Coll_01.SetActive(false);
                fox_Coll_02.SetActive(true);
            }
        });
        // Each close button hides only its own panel and leaves npcIndex untouched, so pressing
        // NPCBtn again while still in range reopens the same panel.
        NPC_Close_01.onClick.AddListener(() =>
        {
            panel_NPC_01.SetActive(false);
        });
        NPC_Close_02.onClick.AddListener(() =>
        {
            panel_NPC_02.SetActive(false);
        });
        NPC_Close_03.onClick.AddListener(() =>
        {
            panel_NPC_03.SetActive(false);
        });
        NPC_Close_04.onClick.AddListener(() =>
        {
            panel_NPC_04.SetActive(false);
        });
        NPC_Close_05.onClick.AddListener(() =>
        {
            panel_NPC_05.SetActive(false);
        });
        NPC_Close_06.onClick.AddListener(() =>
        {
            panel_NPC_06.SetActive(false);
        });
        NPC_Close_041.onClick.AddListener(() =>
        {
            panel_NPC_041.SetActive(false);
        });
    }

    /// <summary>
    /// This uses the same refill scheme as CureMap07 but with an 8 s cycle, so an empty bar fills
    /// in about 48 s; reaching 6 only turns on the staff effect, since this map has no cure button.
    /// </summary>
    void Update()
    {
        //随时间进度推动得到净化能量
        if (currentEnergyValue < 6f)
        {
            if (cureEnergyCD < 8f)
            {
                cureEnergyCD = cureEnergyCD + Time.deltaTime;
            }
            else
            {
                cureEnergyCD = 0;
                // Reads and writes "CureEnergy" directly, so energy gained here carries into the
                // next scene that reads the key.
                float tempEnergyValue = PlayerPrefs.GetFloat("CureEnergy");
                currentEnergyValue = tempEnergyValue + 1;
                PlayerPrefs.SetFloat("CureEnergy", currentEnergyValue);
                EnergyBar.UpdateStatus(currentEnergyValue, 6f);

                if (currentEnergyValue >= 6f)
                {
                    thePlayer.GetComponent<CurePlayer>().SetStaffEffect(true);
                }
            }
        }
    }

    /// <summary>
    /// Called by CureColl08 when a pickup is collected; it only plays this map's shared
    /// AudioSource.
    /// </summary>
    public void GetTimeSound()
    {
        theSound.GetComponent<AudioSource>().Play();
    }

}
