/*
 * Turns on the portal trigger object half a second after the scene starts, not as soon as it
 * loads.
 */
using System.Collections;
using UnityEngine;

public class SceneStartStar00 : MonoBehaviour
{
    public GameObject portTriggerObj;

    private void Start()
    {
        StartCoroutine(PortalShow());
    }
    IEnumerator PortalShow()
    {
        yield return new WaitForSeconds(0.5f);


        portTriggerObj.SetActive(true);
    }
}
