/*
 * Sends the player to the Star01 map. On entry it stops the SPlayer flight and saves a fixed spawn
 * point, as both a current position and a return-city position, under the current spirit's CP_ and
 * RP_ keys. It then records Star01 as NextScenesName and loads the shared transition scene.
 */
using Newtonsoft.Json;
using UnityEngine;

using UnityEngine.SceneManagement;

public class Go2Star01Range : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
           

            other.gameObject.GetComponent<SPlayer>().FlyToVector3Stop();
            string CP = "";
            string RP = "";
            int currentSpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
            if (currentSpiritIndex == 0)
            {
                CP = "CP_Feather";
                RP = "RP_Feather";
            }
            else if (currentSpiritIndex == 1)
            {
                CP = "CP_Snow";
                RP = "RP_Snow";
            }
            else if (currentSpiritIndex == 2)
            {
                CP = "CP_Clover";
                RP = "RP_Clover";

            }
            UltimateJoystick.GetUltimateJoystick("SpiritMove").UpdatePositioning();
            // Both records use the same coordinates. CurrentPosition takes one extra trailing
            // value, 0 here, that ReturnCityPosition does not have.
            CurrentPosition currentPosition = new CurrentPosition("Spirits_Assets/Scenes/Maps/Star01/Star01", 128.02f, 0.45f, -53.91f, 0f, 0);
            ReturnCityPosition returnCityPosition = new ReturnCityPosition("Spirits_Assets/Scenes/Maps/Star01/Star01", 128.02f, 0.45f, -53.91f, 0f);
            PlayerPrefs.SetString(CP, JsonConvert.SerializeObject(currentPosition));
            PlayerPrefs.SetString(RP, JsonConvert.SerializeObject(returnCityPosition));
            PlayerPrefs.SetString("NextScenesName", "Spirits_Assets/Scenes/Maps/Star01/Star01");

            // Star01 itself is not loaded here. It is only saved under NextScenesName before the
            // transition scene loads.
            SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");
        }
    }
}
