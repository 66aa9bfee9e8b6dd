/*
 * The plan-side mirror of RainBallIsland. On player entry it plays the wind sound, hides both rail
 * sets and the island wind ball, shows the wind stream and flies the player along flyDirection at
 * speed 8.
 */
using UnityEngine;

public class RainBallPlan : MonoBehaviour
{
    public GameObject Rails_Plan; 
    public GameObject Rails_Island;
    public GameObject WindBall_Island;
    public GameObject Wind_Liu;
    public Vector3 flyDirection;

    public GameObject Sound_Wind;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
           
            Sound_Wind.GetComponent<AudioSource>().Play();
            Rails_Plan.SetActive(false);
            Rails_Island.SetActive(false);
            WindBall_Island.SetActive(false);
            Wind_Liu.SetActive(true);
          

            other.gameObject.GetComponent<SPlayer>().FlyToVector3(100f, flyDirection, 8f);
        }
    }
}
