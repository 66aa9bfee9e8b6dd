/*
 * When an object tagged Bai enters this trigger, its BaiRun movement is stopped, the Jin_Feng and
 * green spark objects are hidden and the love sparks are shown.
 */
using UnityEngine;

public class BaiLovePoint : MonoBehaviour
{
    public GameObject Jin_Feng_Obj;
    public GameObject Sparks_Green;
    public GameObject Sparks_Love;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Bai"))
        {
            other.gameObject.GetComponent<BaiRun>().BaiStop();
            Jin_Feng_Obj.SetActive(false);
            Sparks_Green.SetActive(false);
            Sparks_Love.SetActive(true);
        }
    }
}
