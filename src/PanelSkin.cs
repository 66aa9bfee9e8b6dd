/*
 * Drives the wear/take-off button of the skin panel and tracks which skin item is selected. The
 * button handler reads the selected item's SkinItemClick state. It either moves a worn skin back
 * to the front of the off list or puts an unworn skin into the first free of three slots. Each
 * action updates the same preference keys IconSkin reads, reparents the item object, and notifies
 * SetSkinPrefab and SAllGScript (0 for taking off, 1 for wearing). The selection is shared with
 * SkinItemClick through currentItem and currentItemIndex, and ClearSkinDetail resets it after each
 * action.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Newtonsoft.Json;
public class PanelSkin : MonoBehaviour
{
    public Text skinName;
    public GameObject skinIamge;
    public Text skinDescription;
    public Button theButton;
    public Text buttonText;

    public GameObject nullImage;
    public GameObject currentItem;
    /// <summary>
    /// -1 means there has been no valid selection since the last ClearSkinDetail; 1 means
    /// currentItem is the selected item, whose outline may need clearing.
    /// </summary>
    public int currentItemIndex = -1;

    /// <summary>
    /// These must be the same containers IconSkin fills, because items are moved between them here
    /// and rebuilt from preferences there.
    /// </summary>
    public GameObject skinOn01PrefabParent;
    public GameObject skinOn02PrefabParent;
    public GameObject skinOn03PrefabParent;
    public GameObject skinOffPrefabParent;

    /// <summary>
    /// Shown instead of wearing a skin when all three slots are filled.
    /// </summary>
    public GameObject panel_Skin_Tips;
    public Button buttonClose_Tips;

    public GameObject Icon_Skin;




    private void Start()
    {
        theButton.onClick.AddListener(() =>
        {
            string skinOn01Key = "";
            string skinOn02Key = "";
            string skinOn03Key = "";
            string skinOffKey = "";
            // Uses the same key choice as IconSkin, so both read and write the same saved state
            // for the active spirit.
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

            // The flag and slot are read before anything changes, because the item is reparented
            // and its flag is rewritten below.
            int SkinFlag = currentItem.GetComponent<SkinItemClick>().GetSkinFlag();
            int onIndex = currentItem.GetComponent<SkinItemClick>().GetOnIndex();

            ClearSkinDetail();

            currentItem.GetComponent<SkinItemClick>().ClearSelected();
            // The item moves to the front of the off container before the flag is checked. An
            // unworn item that cannot be worn because every slot is full therefore still ends up
            // first in the container, while the saved list keeps its order.
            currentItem.transform.SetParent(skinOffPrefabParent.transform, false);
            currentItem.transform.SetAsFirstSibling();

            // Taking off: the slot's stored id goes to index 0 of the off list to match the item's
            // new first position, and the slot key is deleted so the slot counts as free. Example:
            // slot 02 holds 2 and the off list is [1]; afterwards the list is [2,1] and
            // S_Skin_Feather_On_02 is gone. The item's slot number is left unchanged since it is
            // only read while the flag is 1.
            if (SkinFlag == 1)
            {
                currentItem.GetComponent<SkinItemClick>().SetSkinFlag(0);
                if (onIndex == 0)
                {
                    int skinId = PlayerPrefs.GetInt(skinOn01Key);
                    List<int> skinOff = JsonConvert.DeserializeObject<List<int>>(PlayerPrefs.GetString(skinOffKey));
                    skinOff.Insert(0, skinId);
                    string skinOff1 = JsonConvert.SerializeObject(skinOff);
                    PlayerPrefs.SetString(skinOffKey, skinOff1);

                    PlayerPrefs.DeleteKey(skinOn01Key);
                    Icon_Skin.GetComponent<SetSkinPrefab>().SetSkinPrefabOff(skinId);
                    GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().TestSpecialRange(0, skinId);
                }
                else if (onIndex == 1)
                {
                    int skinId = PlayerPrefs.GetInt(skinOn02Key);
                    List<int> skinOff = JsonConvert.DeserializeObject<List<int>>(PlayerPrefs.GetString(skinOffKey));
                    skinOff.Insert(0, skinId);
                    string skinOff1 = JsonConvert.SerializeObject(skinOff);
                    PlayerPrefs.SetString(skinOffKey, skinOff1);

                    PlayerPrefs.DeleteKey(skinOn02Key);
                    Icon_Skin.GetComponent<SetSkinPrefab>().SetSkinPrefabOff(skinId);
                    GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().TestSpecialRange(0, skinId);
                }
                else if (onIndex == 2)
                {
                    int skinId = PlayerPrefs.GetInt(skinOn03Key);
                    List<int> skinOff = JsonConvert.DeserializeObject<List<int>>(PlayerPrefs.GetString(skinOffKey));
                    skinOff.Insert(0, skinId);
                    string skinOff1 = JsonConvert.SerializeObject(skinOff);
                    PlayerPrefs.SetString(skinOffKey, skinOff1);

                    PlayerPrefs.DeleteKey(skinOn03Key);
                    Icon_Skin.GetComponent<SetSkinPrefab>().SetSkinPrefabOff(skinId);
                    GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().TestSpecialRange(0, skinId);

                }
            }
            else if (SkinFlag == 0)
            {
                // A slot is free when its key is absent, so all three keys present means nothing
                // more can be worn; returning here skips every other change.
                if (PlayerPrefs.HasKey(skinOn01Key) && PlayerPrefs.HasKey(skinOn02Key) && PlayerPrefs.HasKey(skinOn03Key))
                {
                    panel_Skin_Tips.SetActive(true);
                    return;
                }
                currentItem.GetComponent<SkinItemClick>().SetSkinFlag(1);
                ClearSkinDetail();
                currentItem.GetComponent<SkinItemClick>().ClearSelected();
                // The first free slot is taken, checked in the order 01, 02, 03. Example: with 01
                // and 03 filled and an off list of [2,1], wearing the item whose itemIndex is 2
                // sets the 02 key to 2, gives the item slot number 1 and leaves [1]. List.Remove
                // drops only the first matching id.
                if (!PlayerPrefs.HasKey(skinOn01Key))
                {
                    currentItem.GetComponent<SkinItemClick>().SetOnIndex(0);
                    currentItem.transform.SetParent(skinOn01PrefabParent.transform, false);
                    int skinId = currentItem.GetComponent<SkinItemClick>().itemIndex;
                    List<int> skinOff = JsonConvert.DeserializeObject<List<int>>(PlayerPrefs.GetString(skinOffKey));
                    skinOff.Remove(skinId);
                    string skinOff1 = JsonConvert.SerializeObject(skinOff);
                    PlayerPrefs.SetString(skinOffKey, skinOff1);

                    PlayerPrefs.SetInt(skinOn01Key, skinId);
                    Icon_Skin.GetComponent<SetSkinPrefab>().SetSkinPrefabOn(skinId);

                    GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().TestSpecialRange(1, skinId);
                }
                else if (!PlayerPrefs.HasKey(skinOn02Key))
                {
                    currentItem.GetComponent<SkinItemClick>().SetOnIndex(1);
                    currentItem.transform.SetParent(skinOn02PrefabParent.transform, false);
                    int skinId = currentItem.GetComponent<SkinItemClick>().itemIndex;
                    List<int> skinOff = JsonConvert.DeserializeObject<List<int>>(PlayerPrefs.GetString(skinOffKey));
                    skinOff.Remove(skinId);
                    string skinOff1 = JsonConvert.SerializeObject(skinOff);
                    PlayerPrefs.SetString(skinOffKey, skinOff1);

                    PlayerPrefs.SetInt(skinOn02Key, skinId);
                    Icon_Skin.GetComponent<SetSkinPrefab>().SetSkinPrefabOn(skinId);
                    GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().TestSpecialRange(1, skinId);
                }
                else if (!PlayerPrefs.HasKey(skinOn03Key))
                {
                    currentItem.GetComponent<SkinItemClick>().SetOnIndex(2);
                    currentItem.transform.SetParent(skinOn03PrefabParent.transform, false);
                    int skinId = currentItem.GetComponent<SkinItemClick>().itemIndex;
                    List<int> skinOff = JsonConvert.DeserializeObject<List<int>>(PlayerPrefs.GetString(skinOffKey));
                    skinOff.Remove(skinId);
                    string skinOff1 = JsonConvert.SerializeObject(skinOff);
                    PlayerPrefs.SetString(skinOffKey, skinOff1);

                    PlayerPrefs.SetInt(skinOn03Key, skinId);
                    Icon_Skin.GetComponent<SetSkinPrefab>().SetSkinPrefabOn(skinId);
                    GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().TestSpecialRange(1, skinId);

                }
            }
        });

        buttonClose_Tips.onClick.AddListener(() =>
        {
            panel_Skin_Tips.SetActive(false);
        });
    }

    /// <summary>
    /// The previous item is deselected only while the index says its selection is still valid,
    /// because after ClearSkinDetail currentItem can still point at an item that has since been
    /// moved or destroyed.
    /// </summary>
    public void ClearCurrentItem4Skin(GameObject item)
    {
        if (currentItemIndex == 1)
        {
            currentItem.GetComponent<SkinItemClick>().ClearSelected();
        }
        currentItemIndex = 1;
        currentItem = item;

    }

    /// <summary>
    /// Hides the action button so it cannot act on a stale selection, and sets the index to -1
    /// while currentItem keeps its old reference.
    /// </summary>
    public void ClearSkinDetail()
    {
        currentItemIndex = -1;

        skinName.text = "";
        skinDescription.text = "";
        theButton.gameObject.SetActive(false);
        skinIamge.GetComponent<Image>().sprite = nullImage.GetComponent<Image>().sprite;


    }
}
