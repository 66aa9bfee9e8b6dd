/*
 * A portal that sends the player to Star03 or Star04, depending on whether the current spirit's
 * S02_01 task key holds a non-zero value. OnTriggerEnter picks the task, CP_ and RP_ keys for the
 * spirit. Chuansong then saves a spawn point at the same fixed coordinates in the chosen scene,
 * records that scene as NextScenesName and loads the transition scene.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PortalDelivery : MonoBehaviour
{
    /// <summary>
    /// These are set by OnTriggerEnter and read by Chuansong, so Chuansong relies on a trigger
    /// having set them first.
    /// </summary>
    string CPString ="";
    string RPString = "";
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {

            string TaskString = "";
            int currentSpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");

            if (currentSpiritIndex == 0)
            {
                TaskString = "Task_Feather_S02_01";
                CPString = "CP_Feather";
                RPString = "RP_Feather";
            }
            else if (currentSpiritIndex == 1)
            {
                TaskString = "Task_Snow_S02_01";
                CPString = "CP_Snow";
                RPString = "RP_Snow";
            }
            else if (currentSpiritIndex == 2)
            {
                TaskString = "Task_Clover_S02_01";
                CPString = "CP_Clover";
                RPString = "RP_Clover";
            }

            if (PlayerPrefs.HasKey(TaskString))
            {


                // A missing key and a stored 0 both lead to Star03. Any other value, such as 1 or
                // 2, leads to Star04.
                if (PlayerPrefs.GetInt(TaskString) == 0)
                {
                    Chuansong(0);
                }
                else {
                    Chuansong(1);
                }
            }
            else
            {
                Chuansong(0);
            }
          
        }

    }

    public void Chuansong(int taskInt) {
        // Any taskInt other than 0 or 1 keeps this default, Star03.
        string SceneName = "Spirits_Assets/Scenes/Maps/Star03/Star03";

        if (taskInt == 0)
        {
            SceneName = "Spirits_Assets/Scenes/Maps/Star03/Star03";
        }
        else if (taskInt == 1)
        {
            SceneName = "Spirits_Assets/Scenes/Maps/Star04/Star04";
        }

        UltimateJoystick.GetUltimateJoystick("SpiritMove").UpdatePositioning();
        CurrentPosition currentPosition = new CurrentPosition(SceneName, 5.7f, 3.162f, 5.5f, 0f, 0);
        ReturnCityPosition returnCityPosition = new ReturnCityPosition(SceneName, 5.7f, 3.162f, 5.5f, 0f);
        PlayerPrefs.SetString(CPString, JsonConvert.SerializeObject(currentPosition));
        PlayerPrefs.SetString(RPString, JsonConvert.SerializeObject(returnCityPosition));
        PlayerPrefs.SetString("NextScenesName", SceneName);
        SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");
    }

    
}
