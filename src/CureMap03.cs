/*
 * Runs the scene that links Map03 to Map04. It places the player and camera from the CP_Cure
 * position, shows stored energy, and wires the delivery and NPC buttons. This scene has no trees,
 * but energy still refills toward 6 in Update and is carried in PlayerPrefs to later maps.
 * Confirming the delivery writes a Map04 start position and loads the transition scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public class CureMap03 : MonoBehaviour
{
    /*治癒值-------------------------------------------*/
    public UltimateStatusBar EnergyBar;

    /*導航文章彈出窗按鈕-------------------------------------------*/
    public Button deliveryBtn;     //傳送門按鈕
    public Button NPCBtn;         //角色1按鈕
    public Button NPCBtnClose;    //角色A1按鈕(關閉角色1視窗)


    /*NPC及提示框-------------------------------------------*/
    public GameObject panel_NPC;

    /*傳送門視窗-------------------------------------------*/
    public GameObject panel_delivery_Confirm; //二次確認視窗
    public Button btn_OK;                     //二次確認確定按鈕
    public Button btn_cancel;                 //二次確認取消按鈕
    /*角色-------------------------------------------*/
    GameObject thePlayer;                      //角色parent

    /*治癒值-------------------------------------------*/
    float cureEnergyCD;                        //冷卻時間計時
    /// <summary>
    /// Mirrors the stored CureEnergy value; refilling stops once it reaches 6.
    /// </summary>
    float currentEnergyValue;                  //目前治癒值

    /*打噠系統Start Function用-------------------------------------------*/
    void Start()
    {
        /*打噠換地圖*/
        GameObject thePlayer = GameObject.FindGameObjectWithTag("Player");
        GameObject theCamera = Camera.main.gameObject;
        // CP_Cure must hold a serialized CurrentPosition, like the one CureMap02 writes before
        // loading this scene.
        CurrentPosition PlayerPosition = JsonConvert.DeserializeObject<CurrentPosition>(PlayerPrefs.GetString("CP_Cure"));
        thePlayer.transform.localPosition = new Vector3(PlayerPosition.poX, PlayerPosition.poY, PlayerPosition.poZ);
        thePlayer.transform.localRotation = Quaternion.Euler(0, PlayerPosition.roY, 0);

        theCamera.transform.localPosition = new Vector3(PlayerPosition.poX, PlayerPosition.poY, PlayerPosition.poZ);
        thePlayer.GetComponent<CurePlayer>().SetCameraTargetX(PlayerPosition.cameraY);

        /*治癒值*/
        currentEnergyValue = PlayerPrefs.GetFloat("CureEnergy");
        EnergyBar.UpdateStatus(currentEnergyValue, 6);
        // Update uses this field, while the code in Start uses the local variable found at its
        // top.
        this.thePlayer = GameObject.FindWithTag("Player");
        if (currentEnergyValue >= 6)
        {
            thePlayer.GetComponent<CurePlayer>().SetStaffEffect(true);
        }
        else
        {
            thePlayer.GetComponent<CurePlayer>().SetStaffEffect(false);
        }

        /*導航文章彈出窗按鈕-------------------------------------------*/
        deliveryBtn.onClick.AddListener(() =>        //傳送門按鈕連結
        {

            // The delivery button opens the confirmation window directly, with no progress check.
            panel_delivery_Confirm.SetActive(true);

        });
        btn_cancel.onClick.AddListener(() =>  //二次確認(取消)按鈕連結
        {
            panel_delivery_Confirm.SetActive(false);
        });
        btn_OK.onClick.AddListener(() =>      //二次確認(確定)按鈕連結
        {
            // Map04 starts the player at (-33.7, 0.479, 23.3) with y rotation 125 and camera angle
            // 125.
            CurrentPosition currentPosition = new CurrentPosition("Cure_Assets/Scenes/Map04/Map04", -33.7f, 0.479f, 23.3f, 125f, 125f);
            ReturnCityPosition returPosition = new ReturnCityPosition("Cure_Assets/Scenes/Map04/Map04", -33.7f, 0.479f, 23.3f, 125f);

            string CPosition = JsonConvert.SerializeObject(currentPosition);
            string RPosition = JsonConvert.SerializeObject(returPosition);
            PlayerPrefs.SetString("CP_Cure", CPosition);
            PlayerPrefs.SetString("RP_Cure", RPosition);
            /*ChangeScenes傳參數*/
            PlayerPrefs.SetString("NextScenesName", "Cure_Assets/Scenes/Map04/Map04");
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
            // With a five-second timer each point takes just over five seconds, so energy goes
            // from 0 to 6 in about 30 seconds.
            if (cureEnergyCD < 5)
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
            if (currentEnergyValue >= 6)
            {
                thePlayer.GetComponent<CurePlayer>().SetStaffEffect(true);
            }
        }
    }
}
