/*
 * On player entry, flies the player along flyDirection at the set speed. The instance whose index
 * is 0 also hides the rails, plays the wind sound and shows the wind stream.
 */
using UnityEngine;

public class RainFinalFly : MonoBehaviour
{
    public GameObject Rails;

    public GameObject Sound_Wind;
    public GameObject Wind_Liu;
    public Vector3 flyDirection;
    public float speed = 0.5f;
    public int index;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (index == 0) {
                Rails.SetActive(false);
                Sound_Wind.GetComponent<AudioSource>().Play();
                Wind_Liu.SetActive(true);

            }

              


                other.gameObject.GetComponent<SPlayer>().FlyToVector3(100f, flyDirection, speed);
        }
    }
}
