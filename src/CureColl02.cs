/*
 * Marks a tree for CureMap02. When the player enters, it writes cureIndex into treeIndex and shows
 * the cure button only at 6 or more energy. On exit it resets the index to "0" and hides the
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CureColl02 : MonoBehaviour
{
    public Button cureBtn;

    public GameObject sceneMess;

    public string cureIndex;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            sceneMess.GetComponent<CureMap02>().treeIndex = cureIndex;
            if(PlayerPrefs.GetFloat("CureEnergy")>=6)
            {
                cureBtn.gameObject.SetActive(true);
            }
            else
            {
                cureBtn.gameObject.SetActive(false);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            sceneMess.GetComponent<CureMap02>().treeIndex = "0";
            cureBtn.gameObject.SetActive(false);
        }
    }
}
