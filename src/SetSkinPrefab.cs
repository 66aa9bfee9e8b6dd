/*
 * Adds a skin object under PlayerContainer by index, or removes the skin children whose SkinIndex
 * matches a given index.
 */
using UnityEngine;

public class SetSkinPrefab : MonoBehaviour
{

    public GameObject Skin_JQRM;
    public GameObject Skin_Cure;
    
    public GameObject PlayerContainer;

    public void SetSkinPrefabOn(int skinIndex)
    {

        GameObject theSkinPrefab = null;

        // Only indexes 1 and 2 choose a prefab: 1 gives Skin_JQRM and 2 gives Skin_Cure.
        if(skinIndex == 1)
        {
            //羽毛-节气入梅
            theSkinPrefab = GameObject.Instantiate(Skin_JQRM);
            
        }else if(skinIndex == 2)
        {
            //雪-治愈
            theSkinPrefab = GameObject.Instantiate(Skin_Cure);
        }
        
        theSkinPrefab.transform.SetParent(PlayerContainer.transform,false);
        
    }

    public void SetSkinPrefabOff(int skinIndex)
    {
        foreach(Transform child in PlayerContainer.transform)
        {
            // Only children tagged SkinPrefab are checked. Each must carry a SkinIndex, whose
            // value must equal the requested index for the child to be destroyed.
            if(child.CompareTag("SkinPrefab"))
            {
                int theIndex = child.gameObject.GetComponent<SkinIndex>().TheSkinIndex;
                if(theIndex == skinIndex)
                {
                    GameObject.Destroy(child.gameObject);
                }
            }
        }
    }
}
