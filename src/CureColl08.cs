/*
 * A one-shot pickup: the first time the player enters the trigger, it appends timeIndex to the
 * "Cure_MapMess08" progress string, plays the map's sound through CureMap08.GetTimeSound and
 * deactivates itself.
 */
using UnityEngine;
using Newtonsoft.Json;
using UltimateJoystickPack;
using UnityEngine.UI;

public class CureColl08 : MonoBehaviour
{
    private bool triggerFlag = true;
    public string timeIndex;
    public GameObject sceneMessage;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && triggerFlag == true)
        {
            triggerFlag = false;

            string tempMessage = PlayerPrefs.GetString("Cure_MapMess08");
            tempMessage += this.timeIndex;
            PlayerPrefs.SetString("Cure_MapMess08", tempMessage);

            sceneMessage.GetComponent<CureMap08>().GetTimeSound();
            this.gameObject.SetActive(false);
        }
    }
}
