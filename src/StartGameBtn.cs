/*
 * Starts the game by sending the player through the transition scene to the spirit selection
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartGameBtn : MonoBehaviour
{

    public Button Button_Start_Game;

    private void Start() {

        Application.targetFrameRate = 120;

        Button_Start_Game.onClick.AddListener(() => {

            // Stored before the load, because TransitionSceneMain reads NextScenesName to decide
            // which scene to load next.
            PlayerPrefs.SetString("NextScenesName", "Spirits_Assets/Scenes/Common/ChooseSpiritScene");
            SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");

        });

    }

}
