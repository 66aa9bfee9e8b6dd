/*
 * Shows the NPC button only while a collider tagged Player is inside this trigger, and hides it
 * again on exit.
 */
using UnityEngine;
using UnityEngine.UI;

public class CureNpc01 : MonoBehaviour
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
