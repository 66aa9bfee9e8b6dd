/*
 * While the player is inside this trigger, the CureMap08 component on sceneMess holds this
 * npcIndex and the NPC button is shown; leaving resets the index to "0" and hides the button.
 */
using UnityEngine;
using UltimateJoystickPack;
using UnityEngine.UI;
using Newtonsoft.Json;

public class CureNpc08 : MonoBehaviour
{
    public Button npcBtn;
    public GameObject sceneMess;
    public string npcIndex;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            sceneMess.GetComponent<CureMap08>().npcIndex = npcIndex;
            npcBtn.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            sceneMess.GetComponent<CureMap08>().npcIndex = "0";
            npcBtn.gameObject.SetActive(false);
        }
    }

}
