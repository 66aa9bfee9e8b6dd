/*
 * Shows the delivery button while an object tagged Player is inside this trigger, and hides it
 * when that object leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CureDeColl03 : MonoBehaviour
{
    public Button Btn_Delivery; //小屋按鈕出現/關閉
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
