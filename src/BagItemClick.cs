/*
 * Drives one bag slot button. A click, or a call to ShowOutLineImage, copies the slot's name,
 * count, description and sprite into the PanelBag detail view and turns on this slot's outline.
 * ClearSelected turns the outline off again. SetCount has to run before a click for the shown
 * count to match the stored count.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagItemClick : MonoBehaviour
{
    public string bagName;
    public string bagDescription;

    public int count;
    public GameObject outLineImage;
    public Text countText;

    // Start is called before the first frame update
    void Start()
    {
        // The listener is added once in Start, so the sprite and count are read when the click
        // happens, not when the listener is registered.
        gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GameObject panelBag = GameObject.FindGameObjectWithTag("PanelBag");

            panelBag.GetComponent<PanelBag>().ClearCurrentItem(gameObject);

            panelBag.GetComponent<PanelBag>().bagName.text = bagName;
            panelBag.GetComponent<PanelBag>().bagCount.text = "拥有数量：" + count;
            panelBag.GetComponent<PanelBag>().bagDescription.text = bagDescription;
            panelBag.GetComponent<PanelBag>().bagIamge.GetComponent<Image>().sprite = GetComponent<Image>().sprite;

            outLineImage.SetActive(true);
        });
    }

    public void SetCount(int theCount)
    {
        count = theCount;
        countText.text = theCount + "";
    }

    /// <summary>
    /// Copies the same details as a click, but it sets currentItem directly instead of calling
    /// ClearCurrentItem. IconBag calls it to select the slot built from the first bag entry.
    /// </summary>
    public void ShowOutLineImage(GameObject PanelBag)
    {
        PanelBag.GetComponent<PanelBag>().currentItem = gameObject;

        PanelBag.GetComponent<PanelBag>().bagName.text = bagName;
        PanelBag.GetComponent<PanelBag>().bagCount.text = "拥有数量：" + count;
        PanelBag.GetComponent<PanelBag>().bagDescription.text = bagDescription;
        PanelBag.GetComponent<PanelBag>().bagIamge.GetComponent<Image>().sprite = GetComponent<Image>().sprite;

        outLineImage.SetActive(true);
    }

    public void ClearSelected()
    {
        outLineImage.SetActive(false);
    }
}
