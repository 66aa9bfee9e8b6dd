/*
 * Handles the final dark cure. If the cure has not happened when a Player-tagged collider first
 * enters, it remembers that player, registers the range Final_Dark and shows the cure button if
 * any of the spirit's three skin keys is 2. Pressing the button hides it, shows the effect and
 * JinGu_Coll, and plays the sound. It then sends the remembered player flying through
 * SPlayer.FlyToVector3 with flyDirection and flySpeed. A coroutine hides the effect, resets the
 * range to "no" and turns this object off after 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoQiFinalCureColl : MonoBehaviour
{
    public Button btn_Cure;
    public GameObject cure_Effect;
    public GameObject theSound;
    public GameObject JinGu_Coll;

    public Vector3 flyDirection;
    public float flySpeed;
    private bool theFlag;//灵魂击中标志
    /// <summary>
    /// Captured on entry and used by the cure button, which only that same entry makes visible.
    /// </summary>
    private GameObject thePlayerObj;

    IEnumerator Hide_Cure_Effect()
    {
        yield return new WaitForSeconds(1.5f);
        cure_Effect.SetActive(false);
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
            StartCoroutine(Hide_Cure_Effect());
            theSound.GetComponent<AudioSource>().Play();
            JinGu_Coll.SetActive(true);

            // The flight is started on the object remembered at entry, not looked up again by tag.
            thePlayerObj.GetComponent<SPlayer>().FlyToVector3(100f, flyDirection, flySpeed);
        });
    }
    private void OnTriggerEnter(Collider other)
    {
        if ((other.CompareTag("Player")) && !theFlag)
        {
            // Stored before the skin check, so it is kept even when the button stays hidden.
            thePlayerObj = other.gameObject;
            GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetCureRange("Final_Dark");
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
        // Exit is not blocked by theFlag, so leaving always hides the button and clears the range.
        if (other.CompareTag("Player"))//灵魂离开关闭治疗按钮
        {
            btn_Cure.gameObject.SetActive(false);
            GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetCureRange("no");
        }
    }
}
