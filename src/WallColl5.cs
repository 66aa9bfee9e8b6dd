/*
 * Shows the wall while the player is inside this trigger and hides it again on exit.
 */
using UnityEngine;

public class WallColl5 : MonoBehaviour
{
    public GameObject wall;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            wall.SetActive(true);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {

            wall.SetActive(false);

        }
    }
}
