/*
 * Rebuilds the skin panel from saved preferences each time the skin icon is clicked. The click
 * handler picks four preference keys for the spirit stored under CurrentSpiritIndex and clears the
 * detail view and every container. It then creates one item for each filled wear slot and one for
 * each id in the saved JSON list of unworn skins, and finally shows the panel. Each item carries
 * its state in SkinItemClick: flag 1 plus a slot number for a worn skin, flag 0 for an unworn one,
 * and the first unworn item is preselected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Newtonsoft.Json;

public class IconSkin : MonoBehaviour
{
    public Button iconSkin;
    public GameObject panel_Skin;
    public Button buttonClose;

    /// <summary>
    /// Containers for the three wear slots; the slot numbers 0, 1 and 2 given to SkinItemClick map
    /// to these in order, while unworn items go under skinOffPrefabParent.
    /// </summary>
    public GameObject skinOn01PrefabParent;
    public GameObject skinOn02PrefabParent;
    public GameObject skinOn03PrefabParent;
    public GameObject skinOffPrefabParent;

    /// <summary>
    /// Prefab created for skin id 1; Skin_Cure is used for id 2.
    /// </summary>
    public GameObject Skin_JQRM;
    public GameObject Skin_Cure;

    /// <summary>
    /// Places a worn skin in one slot container with flag 1 and its slot number; ids other than 1
    /// and 2 create nothing, so that slot stays empty. Passing false to SetParent keeps the
    /// prefab's layout relative to the container instead of its world position.
    /// </summary>
    public void SetSkinOnPrefabOBJ(int skinIndex, GameObject skinPrefabParent, int OnIndex)
    {
        if (skinIndex == 1)
        {
            GameObject temp = Instantiate(Skin_JQRM);
            temp.transform.SetParent(skinPrefabParent.transform, false);
            temp.transform.localScale = new Vector3(1f, 1f, 1f);
            temp.GetComponent<SkinItemClick>().SetSkinFlag(1);
            temp.GetComponent<SkinItemClick>().SetOnIndex(OnIndex);

        }
        else if (skinIndex == 2)
        {

            GameObject temp = Instantiate(Skin_Cure);
            temp.transform.SetParent(skinPrefabParent.transform, false);
            temp.transform.localScale = new Vector3(1f, 1f, 1f);
            temp.GetComponent<SkinItemClick>().SetSkinFlag(1);
            temp.GetComponent<SkinItemClick>().SetOnIndex(OnIndex);
        }
    }

    /// <summary>
    /// Adds an unworn skin to the off container with flag 0; i is its position in the saved list,
    /// and only position 0 is selected and shown in the detail view. The slot number keeps its
    /// default because it is only read for worn items.
    /// </summary>
    public void SetSkinOffPrefabOBJ(int index, int i)
    {
        GameObject temp = null;
        if (index == 1)
        {
            temp = Instantiate(Skin_JQRM);
            temp.transform.SetParent(skinOffPrefabParent.transform);
            temp.transform.localScale = new Vector3(1f, 1f, 1f);


        }
        else if (index == 2)
        {

            temp = Instantiate(Skin_Cure);
            temp.transform.SetParent(skinOffPrefabParent.transform);
            temp.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        temp.GetComponent<SkinItemClick>().SetSkinFlag(0);
        if (i == 0)
        {
            temp.GetComponent<SkinItemClick>().ShowOutLineImage(panel_Skin);
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the old children still exist while the
    /// click handler adds the new ones, but they are gone before the next render.
    /// </summary>
    public void ClearContent()
    {
        foreach (Transform itemSkinOff in skinOffPrefabParent.transform)
        {
            Destroy(itemSkinOff.gameObject);
        }
        foreach (Transform itemSkinOn in skinOn01PrefabParent.transform)
        {
            Destroy(itemSkinOn.gameObject);
        }
        foreach (Transform itemSkinOn in skinOn02PrefabParent.transform)
        {
            Destroy(itemSkinOn.gameObject);
        }
        foreach (Transform itemSkinOn in skinOn03PrefabParent.transform)
        {
            Destroy(itemSkinOn.gameObject);
        }
    }
    void Start()
    {
        iconSkin.onClick.AddListener(() =>
        {
            string skinOn01Key = "";
            string skinOn02Key = "";
            string skinOn03Key = "";
            string skinOffKey = "";
            int spiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
            if (spiritIndex == 0)
            {
                skinOn01Key = "S_Skin_Feather_On_01";
                skinOn02Key = "S_Skin_Feather_On_02";
                skinOn03Key = "S_Skin_Feather_On_03";
                skinOffKey = "S_Skin_Feather_Off";
            }
            else if (spiritIndex == 1)
            {
                skinOn01Key = "S_Skin_Snow_On_01";
                skinOn02Key = "S_Skin_Snow_On_02";
                skinOn03Key = "S_Skin_Snow_On_03";
                skinOffKey = "S_Skin_Snow_Off";
            }
            else if (spiritIndex == 2)
            {
                skinOn01Key = "S_Skin_Clover_On_01";
                skinOn02Key = "S_Skin_Clover_On_02";
                skinOn03Key = "S_Skin_Clover_On_03";
                skinOffKey = "S_Skin_Clover_Off";
            }


            // The detail is cleared before the items are destroyed so that PanelSkin drops the old
            // selection (its index becomes -1) and does not try to deselect a destroyed item on
            // the next click.
            panel_Skin.GetComponent<PanelSkin>().ClearSkinDetail();
            ClearContent();
            // Example: with spirit index 1, S_Skin_Snow_On_02 set to 2 and S_Skin_Snow_Off holding
            // [1], a Skin_Cure item appears under skinOn02PrefabParent with slot number 1, and a
            // preselected Skin_JQRM item appears in the off container.
            if (PlayerPrefs.HasKey(skinOn01Key))
            {
                int tempIndex = PlayerPrefs.GetInt(skinOn01Key);
                SetSkinOnPrefabOBJ(tempIndex, skinOn01PrefabParent, 0);
            }
            if (PlayerPrefs.HasKey(skinOn02Key))
            {
                int tempIndex = PlayerPrefs.GetInt(skinOn02Key);
                SetSkinOnPrefabOBJ(tempIndex, skinOn02PrefabParent, 1);

            }
            if (PlayerPrefs.HasKey(skinOn03Key))
            {
                int tempIndex = PlayerPrefs.GetInt(skinOn03Key);
                SetSkinOnPrefabOBJ(tempIndex, skinOn03PrefabParent, 2);

            }
            if (PlayerPrefs.HasKey(skinOffKey))
            {
                // The off key holds a JSON array of skin ids, and its order is the display order;
                // PanelSkin inserts skins that are taken off at the front of this array.
                List<int> skinOff = JsonConvert.DeserializeObject<List<int>>(PlayerPrefs.GetString(skinOffKey));

                for (int i = 0; i < skinOff.Count; i++)
                {
                    SetSkinOffPrefabOBJ(skinOff[i], i);
                }
            }
            panel_Skin.SetActive(true);

        });
        buttonClose.onClick.AddListener(() =>
        {
            panel_Skin.SetActive(false);
        });


    }
}
