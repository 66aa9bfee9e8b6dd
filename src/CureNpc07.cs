/*
 * Shows the NPC button while the player is inside this trigger and hides it on exit; colliders
 * without the "Player" tag are ignored.
 */
using UnityEngine;
using UltimateJoystickPack;
using UnityEngine.UI;
using Newtonsoft.Json;

public class CureNpc07 : MonoBehaviour
{
    public Button btn_Npc;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            btn_Npc.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            btn_Npc.gameObject.SetActive(false);
        }
    }

}
