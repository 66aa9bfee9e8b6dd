/*
 * Tree trigger for map 05: entering tells CureMap05 which tree the player stands at and shows the
 * cure button only when the stored energy is full; leaving clears both.
 */
using UnityEngine;
using UnityEngine.UI;

public class CureColl05 : MonoBehaviour
{
    public Button cureBtn;
    public GameObject sceneMess;
    public string treeIndex;

    //Player碰撞器
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            sceneMess.GetComponent<CureMap05>().treeIndex = treeIndex;

            if(PlayerPrefs.GetFloat("CureEnergy") >= 6) {
                cureBtn.gameObject.SetActive(true);
            }else {
                cureBtn.gameObject.SetActive(false);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // "0" means no tree, which makes the cure button's handler do nothing.
            sceneMess.GetComponent<CureMap05>().treeIndex = "0";
            cureBtn.gameObject.SetActive(false);
        }
    }
}
