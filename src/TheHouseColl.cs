/*
 * A landing point at the house. On player entry it stops the flight, shows the fly-back button and
 * the house rails, swaps the outgoing wind for the return wind and deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TheHouseColl : MonoBehaviour
{
    public Button FlyBack_Btn;
    public GameObject house_rails;
    public GameObject wind_Go;
    public GameObject wind_Back;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.gameObject.GetComponent<SPlayer>().FlyToVector3Stop();
            FlyBack_Btn.gameObject.SetActive(true);
            house_rails.SetActive(true);
            wind_Go.SetActive(false);
            wind_Back.SetActive(true);
            gameObject.SetActive(false);
        }

    }
}
