/*
 * On player entry, shows the island rails again, hides the first wind stream and stops the SPlayer
 * flight, ending a flight back to the island.
 */
using UnityEngine;

public class RainFlyBackIsland : MonoBehaviour
{
    public GameObject Rails_Island;
 
    public GameObject Wind_Liu_01;
  
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Rails_Island.SetActive(true);
           
            Wind_Liu_01.SetActive(false);
          


            other.gameObject.GetComponent<SPlayer>().FlyToVector3Stop();
        }
    }
}
