/*
 * Decides which main-map buttons are enabled, using the current spirit's saved data when the scene
 * starts. Each of the five buttons has an Enable object and a Disable object, and exactly one of
 * each pair is shown. Buttons 02 to 04 depend on whether particular numbers are in the spirit's
 * SpiritMaps list, read as JSON from its S_Info key. Button 05 opens when the island key I01_X is
 * above 0, and button 06 opens only when the shared F03_01 string is exactly "3".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class TaskMainMap : MonoBehaviour
{
    public GameObject Icon_Task;
    public GameObject btn_02_Enable;
    public GameObject btn_02_Disable;
    public GameObject btn_03_Enable;
    public GameObject btn_03_Disable;
    public GameObject btn_04_Enable;
    public GameObject btn_04_Disable;
    public GameObject btn_05_Enable;
    public GameObject btn_05_Disable;
    public GameObject btn_06_Enable;
    public GameObject btn_06_Disable;
    
    // Start is called before the first frame update
    void Start()
    {
        GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetTaskIcon(Icon_Task);
        //设置task的icon显示与消失
        if(PlayerPrefs.GetInt("S_Icon_Flag") == 1)
        {
            Icon_Task.SetActive(true);
        }else{
            Icon_Task.SetActive(false);
        }

        string SpiritInfoString = "";
        string Task02String="";
        string Task06String="";
        int spiritindex = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if(spiritindex == 0)
        {
            SpiritInfoString = "S_Info_Feather";
            Task02String = "Task_Feather_I01_X";
            Task06String = "Task_Feather_F03_01";
        }
        else if(spiritindex == 1)
        {
            SpiritInfoString = "S_Info_Snow";
            Task02String = "Task_Snow_I01_X";
            Task06String = "Task_Snow_F03_01";
        }
        else if(spiritindex == 2)
        {
            SpiritInfoString = "S_Info_Clover";
            Task02String = "Task_Clover_I01_X";
            Task06String = "Task_Clover_F03_01";
        }
    
        // Seeding both task keys gives the reads below a value on a first visit. The S_Info key is
        // not seeded here, so it must already hold SpiritInfo JSON.
        if(!PlayerPrefs.HasKey(Task02String))
        {
           PlayerPrefs.SetInt(Task02String,0);
        }
        if(!PlayerPrefs.HasKey(Task06String))
        {
           PlayerPrefs.SetString(Task06String,"0");
        }

        string mInfoString=PlayerPrefs.GetString(SpiritInfoString);
        SpiritInfo sInfo =  JsonConvert.DeserializeObject<SpiritInfo>(mInfoString);
        List<int> sSpiritMaps =  sInfo.SpiritMaps;
        // IndexOf returns -1 only when the number is absent, so any position in the list,
        // including the first, enables the button.
        if(sSpiritMaps.IndexOf(24) == -1)
        {
            btn_02_Enable.SetActive(false);
            btn_02_Disable.SetActive(true);
        }
        else
        {
            btn_02_Enable.SetActive(true);
            btn_02_Disable.SetActive(false);
        }

        if(sSpiritMaps.IndexOf(34) == -1)
        {
            btn_03_Enable.SetActive(false);
            btn_03_Disable.SetActive(true);
        }
        else
        {
            btn_03_Enable.SetActive(true);
            btn_03_Disable.SetActive(false);
        }
        if(sSpiritMaps.IndexOf(14) == -1)
        {
            btn_04_Enable.SetActive(false);
            btn_04_Disable.SetActive(true);
        }
        else
        {
            btn_04_Enable.SetActive(true);
            btn_04_Disable.SetActive(false);
        }

        // Any positive value opens button 05, while the seeded 0 keeps it closed.
        int isLandFirst = PlayerPrefs.GetInt(Task02String);
        if(isLandFirst > 0)
        {
            btn_05_Enable.SetActive(true);
            btn_05_Disable.SetActive(false); 
        }else{
            btn_05_Enable.SetActive(false);
            btn_05_Disable.SetActive(true);
        }

        string lastTaskString=PlayerPrefs.GetString(Task06String);
        // Only "3" counts. The "2" that TaskFinal04 saves at the end of its fight leaves this
        // button closed.
        if(lastTaskString == "3")
        {
            btn_06_Enable.SetActive(true);
            btn_06_Disable.SetActive(false);
        }
        else
        {
            btn_06_Enable.SetActive(false);
            btn_06_Disable.SetActive(true);
        }
    }
}
