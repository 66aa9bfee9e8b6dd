/*
 * Tree trigger for map 07: on entry it passes this tree's treeIndex to CureMap07 and shows the
 * cure button only when CureEnergy is 6 or more.
 */
using UnityEngine;
using UnityEngine.UI;

public class CureColl07 : MonoBehaviour
{
    public Button cureBtn;
    public GameObject sceneMess;
    public string treeIndex;

    //Player碰撞器
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            sceneMess.GetComponent<CureMap07>().treeIndex = treeIndex;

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
            // On exit the selection goes back to "0" and the button is hidden whatever the energy.
            sceneMess.GetComponent<CureMap07>().treeIndex = "0";
            cureBtn.gameObject.SetActive(false);
        }
    }
}
