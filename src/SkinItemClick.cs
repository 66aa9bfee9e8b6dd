/*
 * Stores one skin item's display text, saved id and wear state, and pushes them into the tagged
 * PanelSkin when clicked. PanelSkin and IconSkin set and read the flag and slot number to decide
 * where the item sits and which action its button offers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Newtonsoft.Json;

public class SkinItemClick : MonoBehaviour
{


    public string skinName;
    public string skinDescription;
    public GameObject outLineImage;

    /// <summary>
    /// 1 while the item sits in a wear slot and 0 while it is unworn; as an int field it starts at
    /// 0.
    /// </summary>
    private int SkinFlag;
    /// <summary>
    /// The skin id that is written to preferences or removed from them when this item is worn or
    /// taken off.
    /// </summary>
    public int itemIndex;
    /// <summary>
    /// Slot number 0 to 2 for a worn item; it stays 100 until a slot is assigned.
    /// </summary>
    private int OnIndex = 100;




    public void SetOnIndex(int index)
    {
        OnIndex = index;
    }

    public int GetOnIndex()
    {
        return OnIndex;
    }



    public void SetSkinFlag(int flag)
    {
        SkinFlag = flag;
    }

    public int GetSkinFlag()
    {
        return SkinFlag;
    }

    private void Start()
    {



        GetComponent<Button>().onClick.AddListener(() =>
        {
            GameObject temp = GameObject.FindGameObjectWithTag("PanelSkin");
            // Registering first lets the panel clear the previous item's outline before this
            // item's outline is shown.
            temp.GetComponent<PanelSkin>().ClearCurrentItem4Skin(gameObject);

            temp.GetComponent<PanelSkin>().skinName.text = skinName;
            temp.GetComponent<PanelSkin>().skinDescription.text = skinDescription;
            temp.GetComponent<PanelSkin>().skinIamge.GetComponent<Image>().sprite = GetComponent<Image>().sprite;

            outLineImage.SetActive(true);
            // The button label follows the flag: the take-off text for a worn item, the wear text
            // for an unworn one.
            if (SkinFlag == 1)
            {
                temp.GetComponent<PanelSkin>().buttonText.text = "脱下";
                temp.GetComponent<PanelSkin>().theButton.gameObject.SetActive(true);
            }
            else if (SkinFlag == 0)
            {
                temp.GetComponent<PanelSkin>().buttonText.text = "穿戴";
                temp.GetComponent<PanelSkin>().theButton.gameObject.SetActive(true);
            }
        });
    }

    /// <summary>
    /// Selects this item without going through ClearCurrentItem4Skin, so no earlier outline is
    /// cleared, and it always shows the wear label; IconSkin calls it only for the first unworn
    /// item, right after clearing the panel.
    /// </summary>
    public void ShowOutLineImage(GameObject PanelSkin)
    {
        PanelSkin.GetComponent<PanelSkin>().currentItemIndex = 1;
        PanelSkin.GetComponent<PanelSkin>().currentItem = gameObject;
        PanelSkin.GetComponent<PanelSkin>().skinName.text = skinName;
        PanelSkin.GetComponent<PanelSkin>().skinDescription.text = skinDescription;
        PanelSkin.GetComponent<PanelSkin>().skinIamge.GetComponent<Image>().sprite = GetComponent<Image>().sprite;
        PanelSkin.GetComponent<PanelSkin>().skinName.text = skinName;


        outLineImage.SetActive(true);
        PanelSkin.GetComponent<PanelSkin>().buttonText.text = "穿戴";
        PanelSkin.GetComponent<PanelSkin>().theButton.gameObject.SetActive(true);


    }

    public void ClearSelected()
    {
        outLineImage.SetActive(false);
    }
}
