/*
 * Makes the NPC button visible only while the Player-tagged collider stays inside this trigger;
 * other colliders are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class CureNpc06 : MonoBehaviour
{
    public Button btn_Npc;

    // Player碰撞触发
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
