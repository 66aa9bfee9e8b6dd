/*
 * Trigger zone that shows the player's dialogue button with this NPC's name and text on entry and
 * hides it on exit. Only colliders tagged Player count.
 */
using UnityEngine;

public class DialogueRange : MonoBehaviour
{
    public string NPC_Name;
    public string NPC_Text;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.gameObject.GetComponent<SPlayer>().ShowDialogueBTN(NPC_Name, NPC_Text);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.gameObject.GetComponent<SPlayer>().HideDialogueBTN();
        }

    }
}
