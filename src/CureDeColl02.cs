/*
 * Shows the delivery button while a collider tagged Player is inside this trigger and hides it
 * when that collider leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class CureDeColl02 : MonoBehaviour
{
    public Button Btn_Delivery;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Btn_Delivery.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Btn_Delivery.gameObject.SetActive(false);
        }
    }
}
