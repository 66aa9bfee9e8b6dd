/*
 * Ends a wind flight at the island. On player entry it shows the island rails and all four island
 * wind balls, hides the four wind streams and stops the SPlayer flight.
 */
using UnityEngine;

public class IWindStopRange : MonoBehaviour
{
    public GameObject Rails_Island;
   
    public GameObject WindBall_Island_01;
    public GameObject WindBall_Island_02;
    public GameObject WindBall_Island_03;
    public GameObject WindBall_Island_04;

    public GameObject Wind_Liu_01;
    public GameObject Wind_Liu_02;
    public GameObject Wind_Liu_03;
    public GameObject Wind_Liu_04;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Rails_Island.SetActive(true);
          
            WindBall_Island_01.SetActive(true);
            WindBall_Island_02.SetActive(true);
            WindBall_Island_03.SetActive(true);
            WindBall_Island_04.SetActive(true);

            Wind_Liu_01.SetActive(false);
            Wind_Liu_02.SetActive(false);
            Wind_Liu_03.SetActive(false);
            Wind_Liu_04.SetActive(false);

            // RainBallIsland and RainBallPlan hide rails and start a flight; this restores the
            // island side.
            other.gameObject.GetComponent<SPlayer>().FlyToVector3Stop();
        }
    }
}
