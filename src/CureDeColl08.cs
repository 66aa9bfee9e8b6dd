/*
 * Shows the delivery button while the player is inside this trigger and hides it when the player
 * leaves; other colliders are ignored.
 */
using UnityEngine;
using Newtonsoft.Json;
using UltimateJoystickPack;
using UnityEngine.UI;

public class CureDeColl08 : MonoBehaviour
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
