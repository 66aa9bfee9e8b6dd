/*
 * Saves a Map04 checkpoint when the player enters this trigger. The inspector-set position,
 * rotation and camera angle are written to CP_Cure and RP_Cure, which CureMap04.Start reads when
 * Map04 next loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public class CureMap04CP : MonoBehaviour
{
    public float poX;      //X位置
    public float poY;      //Y位置
    public float poZ;      //Z位置
    public float roY;      //旋轉角度
    public float cameraY;  //相機位置

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Another checkpoint or the scene's confirm button overwrites both keys later, so the
            // last one written is used.
            CurrentPosition currentPosition = new CurrentPosition("Cure_Assets/Scenes/Map04/Map04", poX, poY, poZ, roY, cameraY);
            ReturnCityPosition returPosition = new ReturnCityPosition("Cure_Assets/Scenes/Map04/Map04", poX, poY, poZ, roY);

            string CPosition = JsonConvert.SerializeObject(currentPosition);
            string RPosition = JsonConvert.SerializeObject(returPosition);
            PlayerPrefs.SetString("CP_Cure", CPosition);
            PlayerPrefs.SetString("RP_Cure", RPosition);
        }
    }
}
