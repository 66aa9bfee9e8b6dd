using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dark bird's cure range on Rainforest02 (TaskRain02's Cure_Range). Inside it, shows the cure
/// button if any of the current spirit's three skins is saved as 2. Pressing it heals the bird once
/// and saves the spirit's R02_01 task as 1.
/// </summary>
public class RainBirdCure02 : MonoBehaviour
{
    public Button btn_Cure;
    public GameObject cure_Effect;
    public GameObject theSound;
    public GameObject Bird_Dark;
    public GameObject Bird_Normal;
    public GameObject Wind_Final;
    public Text TaskText;

    private bool theFlag;

    /// <summary>
    /// After 2 seconds, hides the effect, clears the cure range and deactivates this object, which
    /// ends its trigger handling.
    /// </summary>
    IEnumerator Hide_Cure_Effect()
    {
        yield return new WaitForSeconds(2f);
        cure_Effect.SetActive(false);
        GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetCureRange("no");
        gameObject.SetActive(false);
    }

    // Index 0, 1 or 2 picks Feather, Snow or Clover.
    private string CurrentSpirit()
    {
        int curS = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if(curS == 0)
        {
            return "Feather";
        }else if(curS == 1)
        {
            return "Snow";
        }else if(curS == 2)
        {
            return "Clover";
        }
        return "";
    }

    private void Start() {
        theFlag = false;
        btn_Cure.onClick.AddListener(() => {
            // Set first, so a trigger enter during the 2-second effect no longer shows the button.
            theFlag = true;
            btn_Cure.gameObject.SetActive(false);
            cure_Effect.SetActive(true);
            StartCoroutine(Hide_Cure_Effect());
            theSound.GetComponent<AudioSource>().Play();
            Bird_Dark.SetActive(false);
            Bird_Normal.SetActive(true);
            Wind_Final.SetActive(true);

            //任务相关
            TaskText.text = "任务进度：已完成";
            PlayerPrefs.SetInt("Task_" + CurrentSpirit() + "_R02_01", 1);
        });
    }

    private void OnTriggerEnter(Collider other) {
        // theFlag stops a cured bird from offering the button again.
        if(other.CompareTag("Player") && !theFlag)
        {
            // Tells SAllGScript which cure spot the player is in, so putting the cure skin on or
            // off here shows or hides the button through TaskRain02.
            GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetCureRange("rain02");

            // A skin counts only when its saved value is exactly 2. A missing key counts as off.
            string spirit = CurrentSpirit();
            bool isShow = false;
            foreach (string slot in new List<string> { "01", "02", "03" })
            {
                if(PlayerPrefs.GetInt("S_Skin_" + spirit + "_On_" + slot) == 2)
                {
                    isShow = true;
                }
            }
            btn_Cure.gameObject.SetActive(isShow);
        }
    }

    private void OnTriggerExit(Collider other) {
        // Leaving always hides the button and clears the cure range, whether or not the bird was
        // cured.
        if(other.CompareTag("Player"))
        {
            btn_Cure.gameObject.SetActive(false);
            GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetCureRange("no");
        }
    }
}
