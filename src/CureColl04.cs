/*
 * Ties one tree's trigger zone to CureMap04. While the player is inside, the scene script knows
 * which tree is targeted, and the cure button appears only when stored energy is full.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public class CureColl04 : MonoBehaviour
{
    public Button cureBtn;             //治癒樹按鈕

    public GameObject sceneMess;

    public string cureIndex;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // This is set before the energy check, so CureMap04.Update can still show the button
            // if energy fills while the player waits here.
            sceneMess.GetComponent<CureMap04>().treeIndex = cureIndex;
            if (PlayerPrefs.GetFloat("CureEnergy") >= 6)
            {
                cureBtn.gameObject.SetActive(true);
            }
            else
            {
                cureBtn.gameObject.SetActive(false);
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // "0" is the value CureMap04 treats as no tree in range.
            sceneMess.GetComponent<CureMap04>().treeIndex = "0";
            cureBtn.gameObject.SetActive(false);
        }
    }
}
