/*
 * A landing point on the island. On player entry it shows the island rails and the wind trigger
 * again, stops the flight, swaps the return wind for the outgoing wind and deactivates itself.
 */
using UnityEngine;

public class TheIslandColl : MonoBehaviour
{
    public GameObject Rails_Island;
    public GameObject WindGo_Coll;
    public GameObject Wind_Go;
    public GameObject Wind_Back;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Rails_Island.SetActive(true);
            WindGo_Coll.SetActive(true);
            other.gameObject.GetComponent<SPlayer>().FlyToVector3Stop();
            Wind_Go.SetActive(true);
            Wind_Back.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
