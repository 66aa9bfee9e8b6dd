/*
 * Keeps the delivery button visible only while the Player-tagged collider is inside this trigger;
 * other colliders are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class CureDeColl06 : MonoBehaviour
{
    public Button Btn_Delivery;

    // Player碰撞触发
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Btn_Delivery.gameObject.SetActive(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Btn_Delivery.gameObject.SetActive(false);
        }
    }
}
