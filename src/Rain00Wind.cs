/*
 * A launch point toward Rainforest01. On player entry it hides the rails, plays the fly sound and
 * starts a short SPlayer wind flight. After a 3.7 second delay it saves a fixed Rainforest01 spawn
 * under the current spirit's CP_ and RP_ keys, records the scene as NextScenesName and loads the
 * transition scene.
 */
using Newtonsoft.Json;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Rain00Wind : MonoBehaviour
{
    public GameObject rails;

    public GameObject SoundFlyOnce;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player")) {
            rails.SetActive(false);
            SoundFlyOnce.GetComponent<AudioSource>().Play();

            other.gameObject.GetComponent<SPlayer>().WindFlySmall(3.5f,2.3f);
            // Each entry starts its own coroutine, so a second entry during the delay leads to a
            // second save and scene load.
            StartCoroutine(Go2Rain01());
        }
    }

    IEnumerator Go2Rain01()
    {

        yield return new WaitForSeconds(3.7f);
        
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
        // The last CurrentPosition argument is 180 here, not the 0 used in Go2Star01Range. It is
        // the one value that differs from the ReturnCityPosition arguments.
        CurrentPosition currentPosition = new CurrentPosition("Spirits_Assets/Scenes/Maps/Rainforest01/Rainforest01", -5f, 0.6f, 37.5f, 0f, 180);
        ReturnCityPosition returnCityPosition = new ReturnCityPosition("Spirits_Assets/Scenes/Maps/Rainforest01/Rainforest01", -5f, 0.6f, 37.5f, 0f);
        PlayerPrefs.SetString(CP, JsonConvert.SerializeObject(currentPosition));
        PlayerPrefs.SetString(RP, JsonConvert.SerializeObject(returnCityPosition));
        PlayerPrefs.SetString("NextScenesName", "Spirits_Assets/Scenes/Maps/Rainforest01/Rainforest01");

        SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");
    }
}
