/*
 * Holds the bag panel's detail fields and the item that is currently selected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PanelBag : MonoBehaviour
{
    public Text bagName;
    public GameObject bagIamge;
    public Text bagCount;
    public Text bagDescription;
    public GameObject nullImage;
    public GameObject currentItem;

    /// <summary>
    /// The previous item's highlight is cleared with no check, so currentItem must already hold an
    /// object with BagItemClick before the first call.
    /// </summary>
    public void ClearCurrentItem(GameObject item)
    {
        currentItem.GetComponent<BagItemClick>().ClearSelected();
        currentItem = item;
    }

    public void ClearDetail()
    {
        bagName.text = "";
        bagCount.text = "";
        bagDescription.text = "";
        // The image is reset by copying the placeholder object's sprite rather than by setting it
        // to null.
        bagIamge.GetComponent<Image>().sprite = nullImage.GetComponent<Image>().sprite;
    }
}
