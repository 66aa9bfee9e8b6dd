/*
 * The single-object counterpart of IWindStopRange for the plan side: on player entry it restores
 * the plan rails and wind ball, hides the wind stream and stops the flight.
 */
using UnityEngine;

public class PWindStopRange : MonoBehaviour
{
    public GameObject Rails_Plan;
  
    public GameObject WindBall_Plan;
 
    public GameObject Wind_Liu;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Rails_Plan.SetActive(true);
          
            WindBall_Plan.SetActive(true);
      

            Wind_Liu.SetActive(false);

            other.gameObject.GetComponent<SPlayer>().FlyToVector3Stop();
        }
    }
}
