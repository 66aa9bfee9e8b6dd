/*
 * When a Player-tagged collider enters, shows JinGuCircle and Tips_02, stops the player's SPlayer
 * flight and sets its speed to 0.
 */
using UnityEngine;

public class FinalJinGuColl : MonoBehaviour
{
    public GameObject JinGuCircle;
    public GameObject Tips_02;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            JinGuCircle.SetActive(true);
            other.gameObject.GetComponent<SPlayer>().FlyToVector3Stop();
            other.gameObject.GetComponent<SPlayer>().SetPlayerSpeed(0f);
            Tips_02.SetActive(true);
        }

    }
}
