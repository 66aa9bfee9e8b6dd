/*
 * On click, saves Map_Name under NextScenesName and loads the transition scene by its asset path,
 * which has to be listed in the build settings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TestGo2Map : MonoBehaviour {
    public Button Test_Button;

    public string Map_Name;
    // Start is called before the first frame update
    void Start() {
        Test_Button.onClick.AddListener(() =>{
            PlayerPrefs.SetString("NextScenesName", Map_Name);
            SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");
        });
    }
}
