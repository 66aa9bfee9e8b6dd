/*
 * Shows the NPC button while an object tagged Player stays in this trigger zone, and hides it on
 * exit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CureNpc03 : MonoBehaviour
{
    public Button btn_Npc;
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            btn_Npc.gameObject.SetActive(true);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            btn_Npc.gameObject.SetActive(false);
        }
    }
}
