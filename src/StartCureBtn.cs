/*
 * Wires a start button that either resumes from the saved CP_Cure position or writes a fresh save,
 * then opens the transition scene.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartCureBtn : MonoBehaviour
{
    // Start is called before the first frame update
    public Button StartGameBtn;
    void Start()
    {
        StartGameBtn.onClick.AddListener(() =>
        {
            // A stored CP_Cure entry means a game already exists, so its scene becomes the one the
            // transition scene loads next.
            if(PlayerPrefs.HasKey("CP_Cure"))
            {
                CurrentPosition lastCp = JsonConvert.DeserializeObject<CurrentPosition>(PlayerPrefs.GetString("CP_Cure"));
                PlayerPrefs.SetString("NextScenesName", lastCp.scene);
                SceneManager.LoadScene("Cure_Assets/Scenes/Common/TransitionScene");
            }
            else 
            {
                // For a new game, this seeds energy and gives the current and return positions the
                // same Map01 starting spot, both stored as JSON. CP_Cure must be written before
                // the transition scene loads, because that scene reads it in Start.
                PlayerPrefs.SetFloat("CureEnergy", 6);
                CurrentPosition cp = new CurrentPosition("Cure_Assets/Scenes/Map01/Map01", -0.61f, 2.015f, -7.77f, 12f, 12f);
                ReturnCityPosition rp = new ReturnCityPosition("Cure_Assets/Scenes/Map01/Map01", -0.61f, 2.015f, -7.77f, 12f);
                PlayerPrefs.SetString("CP_Cure", JsonConvert.SerializeObject(cp));
                PlayerPrefs.SetString("RP_Cure", JsonConvert.SerializeObject(rp));
                PlayerPrefs.SetString("NextScenesName", "Cure_Assets/Scenes/Map01/Map01");
                SceneManager.LoadScene("Cure_Assets/Scenes/Common/TransitionScene");
            }

        }); 
    }

}
