/*
 * Shows Skin_JQRM only when the current spirit has none of four skin states turned on. Three keys
 * hold ints that count as on only when exactly 1. The Off key holds a JSON int list that counts as
 * on if any element is 1. A missing key counts as off, and null passed to SetTaskIcon registers no
 * task icon.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class TaskStar04 : MonoBehaviour {
    public GameObject Skin_JQRM;

    void Start(){
        GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetTaskIcon(null);
        FindJQRM();
    }

    public void FindJQRM(){
        string Skin_1 = "";
        string Skin_2 = "";
        string Skin_3 = "";
        string Skin_4 = "";

        int currentSpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (currentSpiritIndex == 0) {
            Skin_1 = "S_Skin_Feather_On_01";
            Skin_2 = "S_Skin_Feather_On_02";
            Skin_3 = "S_Skin_Feather_On_03";
            Skin_4 = "S_Skin_Feather_Off";
        }
        else if (currentSpiritIndex == 1) {
            Skin_1 = "S_Skin_Snow_On_01";
            Skin_2 = "S_Skin_Snow_On_02";
            Skin_3 = "S_Skin_Snow_On_03";
            Skin_4 = "S_Skin_Snow_Off";
        }
        else if (currentSpiritIndex == 2) {
            Skin_1 = "S_Skin_Clover_On_01";
            Skin_2 = "S_Skin_Clover_On_02";
            Skin_3 = "S_Skin_Clover_On_03";
            Skin_4 = "S_Skin_Clover_Off";
        }

        // The object is hidden first, so it ends up visible only if the final check passes.
        Skin_JQRM.SetActive(false);
        bool IsSkin0_On;
        if (PlayerPrefs.HasKey(Skin_4)){
            // IndexOf(1) >= 0 means some element equals 1. For example, [0,1,0] counts as on,
            // while [0,0] or [] count as off.
            if (JsonConvert.DeserializeObject<List<int>>(PlayerPrefs.GetString(Skin_4)).IndexOf(1) >= 0){
                IsSkin0_On = true;
            }
            else {
                IsSkin0_On = false;
            }
        }else {
            IsSkin0_On = false;
        }

        bool IsSkin1_On;
        if (PlayerPrefs.HasKey(Skin_1)) {
            // Only exactly 1 counts as on; values such as 2 or -1 count as off.
            if (PlayerPrefs.GetInt(Skin_1) == 1) {
                IsSkin1_On = true;
            }
            else {
                IsSkin1_On = false;
            }
        }else {
            IsSkin1_On = false;
        }

        bool IsSkin2_On;
        if (PlayerPrefs.HasKey(Skin_2)) {
            if (PlayerPrefs.GetInt(Skin_2) == 1) {
                IsSkin2_On = true;
            }
            else {
                IsSkin2_On = false;
            }
        }else {
            IsSkin2_On = false;
        }

        bool IsSkin3_On;
        if (PlayerPrefs.HasKey(Skin_3)) {
            if (PlayerPrefs.GetInt(Skin_3) == 1) {
                IsSkin3_On = true;
            }
            else {
                IsSkin3_On = false;
            }
        }
        else {
            IsSkin3_On = false;
        }

        // This is true only when all four are off. For example, Skin_1 saved as 1 on its own keeps
        // the object hidden.
        if (!(IsSkin1_On || IsSkin2_On || IsSkin3_On || IsSkin0_On)){
            Skin_JQRM.SetActive(true);
        }
    }
}
