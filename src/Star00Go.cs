/*
 * On player entry, launches a flight toward the fixed vector (3, 19, 200) at speed 30.
 */
using UnityEngine;


public class Star00Go : MonoBehaviour
{

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Vector3 flyDirection = new Vector3(3, 19, 200);

            other.gameObject.GetComponent<SPlayer>().FlyToVector3(100f, flyDirection, 30f);
        }
    }
}
