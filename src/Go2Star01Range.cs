using Newtonsoft.Json;
using UnityEngine;

using UnityEngine.SceneManagement;

public class Go2Star01Range : MonoBehaviour
{
    /// <summary>
    /// Entering ends any flight and sends the player to Star01 through the transition scene.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
           

            other.gameObject.GetComponent<SPlayer>().FlyToVector3Stop();
            string RP = "";
            string CP = "";
            int currentSpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
            if (currentSpiritIndex == 0)
            {
                // RP holds the CP_ key and CP holds the RP_ key, so the current position goes
                // under CP_.
                RP = "CP_Feather";
                CP = "RP_Feather";
            }
            else if (currentSpiritIndex == 1)
            {
                RP = "CP_Snow";
                CP = "RP_Snow";
            }
            else if (currentSpiritIndex == 2)
            {
                RP = "CP_Clover";
                CP = "RP_Clover";

            }
            UltimateJoystick.GetUltimateJoystick("SpiritMove").UpdatePositioning();
            // Star01 arrival point: position (128.02, 0.45, -53.91), rotation 0, camera value 0.
            CurrentPosition currentPosition = new CurrentPosition("Spirits_Assets/Scenes/Maps/Star01/Star01", 128.02f, 0.45f, -53.91f, 0f, 0);
            ReturnCityPosition returnCityPosition = new ReturnCityPosition("Spirits_Assets/Scenes/Maps/Star01/Star01", 128.02f, 0.45f, -53.91f, 0f);
            PlayerPrefs.SetString(RP, JsonConvert.SerializeObject(currentPosition));
            PlayerPrefs.SetString(CP, JsonConvert.SerializeObject(returnCityPosition));
            PlayerPrefs.SetString("NextScenesName", "Spirits_Assets/Scenes/Maps/Star01/Star01");

            SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");
        }
    }
}
