/*
 * Runs one restoration map. It places the player from the saved pose, keeps a six-point energy
 * meter that refills over time, lets the player restore up to six trees, and offers a delivery
 * step that moves on to the next map once six restorations are saved. Tree triggers set treeIndex
 * on enter and reset it to "0" on exit. The cure listener reads it, spends all energy and appends
 * the index to the saved progress string. Start must run first, because it wires every listener
 * and loads the energy, progress and player reference that Update and the listeners use.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CureMap01 : MonoBehaviour
{
    public UltimateStatusBar EnergyBar;
    public Button cureBtn;
    public Button deliveryBtn;
    public Button NPCBtn;

    public Button NPCBtnClose;
    public GameObject panel_NPC;

    public Text text_progress;
    public Button btn_enabel;
    public Button btn_disable;
    public GameObject panel_delivery;

    public Button panel_delivery_close;
    public GameObject panel_delivery_Confirm;
    public Button btn_OK;
    public Button btn_cancel;

    /// <summary>
    /// Tree n (1 to 6) has an On, Off and Effect object. Start and the cure listener pick them by
    /// digit, showing On and hiding Off once that digit is in the saved progress string.
    /// </summary>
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
    public GameObject Panel_First;
    public Button Btn_First;
    public GameObject Panel_First_Cure;
    public Button Btn_First_Cure;
    public GameObject theSound;

    //当前树种序列
    public string treeIndex = "0";
    //玩家体力(能量)
    private float currentEnergyValue;
    private GameObject thePlayer;

    //能量化,恢复CD
    private float cureEnergyCD;

    private void Start()
    {
        GameObject player = GameObject.FindWithTag("Player");
        GameObject cameraMain = Camera.main.gameObject;
        // CP_Cure must already hold JSON for a CurrentPosition, and the camera is moved to the
        // same point as the player.
        CurrentPosition cp = JsonConvert.DeserializeObject<CurrentPosition>(PlayerPrefs.GetString("CP_Cure"));
        player.transform.localPosition = new Vector3(cp.poX, cp.poY, cp.poZ);
        player.transform.localRotation = Quaternion.Euler(0, cp.roY, 0);
        cameraMain.transform.localPosition = new Vector3(cp.poX, cp.poY, cp.poZ);
        player.GetComponent<CurePlayer>().SetCameraTargetX(cp.cameraY);

        // Wipes every saved key except CureQuality, which is read before DeleteAll and written
        // back, then saves full energy (6) and the Map01 start positions. Cure_Restart and
        // Cure_First are wiped too, so this runs once and the intro panel shows again.
        if (PlayerPrefs.HasKey("Cure_Restart"))
        {
            int qua = PlayerPrefs.GetInt("CureQuality");
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("CureQuality", qua);
            PlayerPrefs.SetFloat("CureEnergy", 6f);
            CurrentPosition cp01 = new CurrentPosition("Cure_Assets/Scenes/Map01/Map01", -0.61f, 2.015f, -7.77f, 12f, 12f);
            ReturnCityPosition rcp01 = new ReturnCityPosition("Cure_Assets/Scenes/Map01/Map01", -0.61f, 2.015f, -7.77f, 12f);
            PlayerPrefs.SetString("CP_Cure", JsonConvert.SerializeObject(cp01));
            PlayerPrefs.SetString("RP_Cure", JsonConvert.SerializeObject(rcp01));
            PlayerPrefs.SetString("NextScenesName", "Cure_Assets/Scenes/Map01/Map01");
        }

        // The marker is written as soon as the panel opens, so the intro appears only on the first
        // load after the saves are empty.
        if (!PlayerPrefs.HasKey("Cure_First"))
        {
            Panel_First.SetActive(true);
            PlayerPrefs.SetString("Cure_First", "haha");
        }

        Btn_First.onClick.AddListener(() =>
        {
            Panel_First.SetActive(false);
        });

        Btn_First_Cure.onClick.AddListener(() =>
        {
            Panel_First_Cure.SetActive(false);
        });

        // "0" means no tree is in range, and the cure listener ignores clicks while it holds this
        // value.
        treeIndex = "0";
        //读取体力
        currentEnergyValue = PlayerPrefs.GetFloat("CureEnergy");
        EnergyBar.UpdateStatus(currentEnergyValue, 6);
        thePlayer = GameObject.FindWithTag("Player");
        thePlayer.GetComponent<CurePlayer>().SetStaffEffect(currentEnergyValue >= 6);

        #region 读取地图修复进度
        // Progress is a string of tree digits in the order they were restored, e.g. "315" after
        // trees 3, 1 and 5. A tree counts as lit if its digit appears anywhere in the string.
        if (!PlayerPrefs.HasKey("Cure_MapMess01"))
        {
            PlayerPrefs.SetString("Cure_MapMess01", "");
        }
        string mapMess = PlayerPrefs.GetString("Cure_MapMess01");
        bool cured01 = mapMess.IndexOf("1") != -1;
        On01.SetActive(cured01);
        Off01.SetActive(!cured01);
        bool cured02 = mapMess.IndexOf("2") != -1;
        On02.SetActive(cured02);
        Off02.SetActive(!cured02);
        bool cured03 = mapMess.IndexOf("3") != -1;
        On03.SetActive(cured03);
        Off03.SetActive(!cured03);
        bool cured04 = mapMess.IndexOf("4") != -1;
        On04.SetActive(cured04);
        Off04.SetActive(!cured04);
        bool cured05 = mapMess.IndexOf("5") != -1;
        On05.SetActive(cured05);
        Off05.SetActive(!cured05);
        bool cured06 = mapMess.IndexOf("6") != -1;
        On06.SetActive(cured06);
        Off06.SetActive(!cured06);
        #endregion

        #region 修复操作
        cureBtn.onClick.AddListener(() =>
        {
            // A click acts only while a tree trigger has set treeIndex. After a cure it is reset
            // to "0", so further clicks do nothing until the player enters a tree trigger again.
            if (treeIndex != "0")
            {
                thePlayer.GetComponent<CurePlayer>().CureSkill();
                cureBtn.gameObject.SetActive(false);
                //保存修复进度
                string cureMess = PlayerPrefs.GetString("Cure_MapMess01") + treeIndex;
                // Appending grows the string by one character per cure, and its length is the
                // count shown in the delivery panel.
                PlayerPrefs.SetString("Cure_MapMess01", cureMess);
                theSound.GetComponent<AudioSource>().Play();

                GameObject effect = null;
                GameObject off = null;
                GameObject on = null;
                bool found = true;
                // Maps the digit to that tree's objects. Any other value skips the visual swap,
                // but energy is still spent below.
                switch (treeIndex)
                {
                    case "1": effect = Effect01; off = Off01; on = On01; break;
                    case "2": effect = Effect02; off = Off02; on = On02; break;
                    case "3": effect = Effect03; off = Off03; on = On03; break;
                    case "4": effect = Effect04; off = Off04; on = On04; break;
                    case "5": effect = Effect05; off = Off05; on = On05; break;
                    case "6": effect = Effect06; off = Off06; on = On06; break;
                    default: found = false; break;
                }
                if (found)
                {
                    effect.SetActive(true);
                    // The effect stays visible for two seconds before the coroutine hides it,
                    // while the Off/On swap happens immediately.
                    StartCoroutine(HideCureEffect(effect));
                    off.SetActive(false);
                    on.SetActive(true);
                }

                //消耗全部体力
                treeIndex = "0";
                // Spending is all or nothing: the meter drops from 6 to 0, and Update refills it
                // afterwards.
                EnergyBar.UpdateStatus(0, 6);
                currentEnergyValue = 0f;
                PlayerPrefs.SetFloat("CureEnergy", 0f);
                thePlayer.GetComponent<CurePlayer>().SetStaffEffect(false);

                if (!PlayerPrefs.HasKey("Cure_First_Cure"))
                {
                    Panel_First_Cure.SetActive(true);
                    PlayerPrefs.SetString("Cure_First_Cure", "haha");
                }
            }
        });
        #endregion

        #region Panel_NPC操作
        //进入
        NPCBtn.onClick.AddListener(() => //添加监听事件
        {
            panel_NPC.SetActive(true);
        });
        //退出
        NPCBtnClose.onClick.AddListener(() => //添加监听事件
        {
            panel_NPC.SetActive(false);
        });
        #endregion

        #region Panel_delivery操作
        //打开
        deliveryBtn.onClick.AddListener(() =>
        {
            // Reads the saved string on every open, so "124" shows 3 / 6 with the disabled button,
            // and six characters enable the other button.
            string mapMessage = PlayerPrefs.GetString("Cure_MapMess01");
            //设置进度Text进度
            text_progress.text = "任务进度：" + mapMessage.Length + " / 6";
            if (mapMessage.Length >= 6)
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
        //退出
        panel_delivery_close.onClick.AddListener(() => //添加监听事件
        {
            panel_delivery.SetActive(false);
        });
        #endregion

        #region 配送弹框confirm操作
        //确认弹框
        btn_enabel.onClick.AddListener(() =>
        {
            // Delivery takes two steps: this button only swaps to the confirm panel, and btn_OK
            // performs the move.
            panel_delivery.SetActive(false);
            panel_delivery_Confirm.SetActive(true);
        });
        //取消确认弹框
        btn_cancel.onClick.AddListener(() =>
        {
            panel_delivery_Confirm.SetActive(false);
        });
        //开始场景初始化
        btn_OK.onClick.AddListener(() =>
        {
            //重新记录城市位置
            CurrentPosition cp01 = new CurrentPosition("Cure_Assets/Scenes/Map02/Map02", 6.33f, 2.63f, -37.82f, -116, -116);
            // Stores Map02 as both the current and return position and as NextScenesName, then
            // loads the transition scene rather than Map02 itself.
            ReturnCityPosition rcp01 = new ReturnCityPosition("Cure_Assets/Scenes/Map02/Map02", 6.33f, 2.63f, -37.82f, -116);
            PlayerPrefs.SetString("CP_Cure", JsonConvert.SerializeObject(cp01));
            PlayerPrefs.SetString("RP_Cure", JsonConvert.SerializeObject(rcp01));
            PlayerPrefs.SetString("NextScenesName", "Cure_Assets/Scenes/Map02/Map02");
            SceneManager.LoadScene("Cure_Assets/Scenes/Common/TransitionScene");
        });
        #endregion
    }
    /// <summary>
    /// While energy is below 6, cureEnergyCD collects frame time. On the first frame after it
    /// reaches 3 seconds, it resets and adds one point, so an empty meter refills in six steps of
    /// just over 3 seconds each.
    /// </summary>
    private void Update()
    {
        //自然恢复体力,计时器
        if (currentEnergyValue < 6)
        {
            if (cureEnergyCD < 3)
            {
                cureEnergyCD = cureEnergyCD + Time.deltaTime;
            }
            else
            {
                cureEnergyCD = 0f;
                float currentEnergy = PlayerPrefs.GetFloat("CureEnergy");
                currentEnergyValue = currentEnergy + 1;
                PlayerPrefs.SetFloat("CureEnergy", currentEnergyValue);
                EnergyBar.UpdateStatus(currentEnergyValue, 6);
                // On reaching full energy, the cure button reappears only if the player is already
                // inside a tree trigger, because entering it with less than 6 had hidden the
                // button.
                if (currentEnergyValue >= 6){
                    thePlayer.GetComponent<CurePlayer>().SetStaffEffect(true);
                    if(treeIndex!="0")
                    {
                        cureBtn.gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    /**
     * 修复地图协程
     */
    internal static IEnumerator HideCureEffect(GameObject cure_Effect)
    {
        // This is a static coroutine, so it runs only when a MonoBehaviour starts it, as the cure
        // listener does.
        yield return new WaitForSeconds(2);
        cure_Effect.SetActive(false);
    }
}
