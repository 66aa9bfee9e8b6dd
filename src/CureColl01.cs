/*
 * Marks a tree for CureMap01. When the player enters, it passes this tree's index and shows the
 * cure button only at 6 or more energy. On exit it resets the index to "0" and hides the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CureColl01 : MonoBehaviour
{
    public Button cureBtn;

    public GameObject sceneMess;

    public string treeIndex;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            sceneMess.GetComponent<CureMap01>().treeIndex = treeIndex;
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

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            sceneMess.GetComponent<CureMap01>().treeIndex = "0";
            cureBtn.gameObject.SetActive(false);
        }
    }
}
