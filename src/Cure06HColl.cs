/*
 * Tracks whether the player stands inside this trigger volume by writing houseFlag on the
 * CureMap06 component of sceneMess.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cure06HColl : MonoBehaviour
{
    public GameObject sceneMess;

    //Player碰撞器
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // CureMap06.Update refills energy only while this is 1.
            sceneMess.GetComponent<CureMap06>().houseFlag = 1;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            sceneMess.GetComponent<CureMap06>().houseFlag = 0;
        }
    }
}
