/*
 * On the player's first entry, records skin number 2 for the current spirit by putting it at the
 * front of that spirit's PlayerPrefs skin list, a JSON list of ints. It then shows a tip, plays a
 * sound, sets the spirit's R03_02 task key to 1, writes the completed-progress text and
 * deactivates itself.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetSkinCure : MonoBehaviour
{
    /// <summary>
    /// Set on the first qualifying entry, so repeated contacts before deactivation do nothing.
    /// </summary>
    bool theFlag;
    public GameObject TheTips;
    public GameObject TheSound;
    public Text taskText;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !theFlag)
        {
            theFlag = true;

            string BagName = "";
            int currentSpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
            if (currentSpiritIndex == 0)
            {
                BagName = "S_Skin_Feather_Off";
            }
            else if (currentSpiritIndex == 1)
            {
                BagName = "S_Skin_Snow_Off";
            }
            else if (currentSpiritIndex == 2)
            {
                BagName = "S_Skin_Clover_Off";
            }

            if (PlayerPrefs.HasKey(BagName))
            {
                List<int> abList = JsonConvert.DeserializeObject<List<int>>(PlayerPrefs.GetString(BagName));


                // The value is inserted at the front without looking at what the list already
                // holds.
                abList.Insert(0, 2);

                string abstring = JsonConvert.SerializeObject(abList);
                PlayerPrefs.SetString(BagName, abstring);
            }
            else
            {
                List<int> abList = new List<int>();


                abList.Insert(0, 2);

                string abstring = JsonConvert.SerializeObject(abList);
                PlayerPrefs.SetString(BagName, abstring);
            }
            TheTips.SetActive(false);
            TheTips.SetActive(true);
            TheTips.GetComponent<MyTips>().HideTips();
            TheSound.GetComponent<AudioSource>().Play();

            string taskeString = "";
            if (currentSpiritIndex == 0)
            {
                taskeString = "Task_Feather_R03_02";
            }
            else if (currentSpiritIndex == 1)
            {
                taskeString = "Task_Snow_R03_02";
            }
            else if (currentSpiritIndex == 2)
            {
                taskeString = "Task_Clover_R03_02";
            }
            // ShowShenLu sets the matching R03_01 key the same way. Both use 1 for done.
            PlayerPrefs.SetInt(taskeString,1);
            // The label is written directly here, as soon as the task key is saved.
            taskText.text = "任务进度：已完成";

            gameObject.SetActive(false);
        }
    }

}
