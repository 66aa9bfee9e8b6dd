/*
 * A version of Rain00Wind set up in the Inspector. The destination scene, spawn coordinates, Y
 * rotation and camera value come from public fields instead of constants, and the flight and the
 * delay are a little longer. After 4.1 seconds it saves the spawn under the spirit's CP_ and RP_
 * keys, sets NextScenesName and loads the transition scene.
 */
using Newtonsoft.Json;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Rain01Wind : MonoBehaviour
{
    public GameObject rails;


    public GameObject Sound_Wind;
 
    /// <summary>
    /// A scene path in the form SceneManager loads, like the Spirits_Assets/Scenes/Maps paths used
    /// elsewhere. It is both the saved spawn scene and NextScenesName.
    /// </summary>
    public string Delivery_Scene;

    public float DC_poX ;
    public float DC_poY ;
    public float DC_poZ;
    public float DC_roY ;
    /// <summary>
    /// Passed only to CurrentPosition, as its last argument. ReturnCityPosition has no such value.
    /// </summary>
    public float cameraY;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            rails.SetActive(false);

            Sound_Wind.GetComponent<AudioSource>().Play();
            other.gameObject.GetComponent<SPlayer>().WindFlySmall(4f, 3f);
            StartCoroutine(Go2NextMap());
        }
    }

    IEnumerator Go2NextMap()
    {

        // Each player entry starts its own wait, so entering twice gives two scene loads.
        yield return new WaitForSeconds(4.1f);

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
        CurrentPosition currentPosition = new CurrentPosition(Delivery_Scene, DC_poX, DC_poY, DC_poZ, DC_roY, cameraY);
        ReturnCityPosition returnCityPosition = new ReturnCityPosition(Delivery_Scene, DC_poX, DC_poY, DC_poZ, DC_roY);
        PlayerPrefs.SetString(CP, JsonConvert.SerializeObject(currentPosition));
        PlayerPrefs.SetString(RP, JsonConvert.SerializeObject(returnCityPosition));
        PlayerPrefs.SetString("NextScenesName", Delivery_Scene);

        SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");
    }
}
