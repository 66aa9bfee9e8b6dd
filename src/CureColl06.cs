/*
 * Tree trigger for map 06: entering hands this tree's treeIndex to CureMap06 and shows the cure
 * button only if the stored CureEnergy is at least 6; leaving resets both.
 */
using UnityEngine;
using UnityEngine.UI;

public class CureColl06 : MonoBehaviour
{
    public Button cureBtn;
    public GameObject sceneMess;
    public string treeIndex;

    //Player碰撞器
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            sceneMess.GetComponent<CureMap06>().treeIndex = treeIndex;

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
            // Resetting to "0" makes CureMap06's cure handler ignore clicks.
            sceneMess.GetComponent<CureMap06>().treeIndex = "0";
            cureBtn.gameObject.SetActive(false);
        }
    }
}
