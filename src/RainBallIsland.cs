/*
 * A wind ball on the island. On player entry it plays the wind sound, hides both rail sets and the
 * plan wind ball, shows the wind stream and flies the player along flyDirection at speed 8.
 */
using UnityEngine;

public class RainBallIsland : MonoBehaviour
{

    public GameObject Rails_Plan;
   
    public GameObject Rails_Island;
public GameObject WindBall_Plan;
    public GameObject Wind_Liu;
    public Vector3 flyDirection;
    public GameObject Sound_Wind;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            
            Sound_Wind.GetComponent<AudioSource>().Play();

            Rails_Island.SetActive(false);
            Rails_Plan.SetActive(false);
            WindBall_Plan.SetActive(false);
            Wind_Liu.SetActive(true);



            other.gameObject.GetComponent<SPlayer>().FlyToVector3(100f, flyDirection, 8f);
        }
    }
}
