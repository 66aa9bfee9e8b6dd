/*
 * Fills and shows the bag panel for the current spirit. Clicking the bag icon clears the detail
 * view and destroys the old slot objects under bagPrefabParent. It then reads the saved bag JSON
 * for spirit index 0, 1 or 2 and creates one slot for each entry, choosing the prefab by item id.
 * Each entry is a two-int array holding an item id and a count. The slot built from the first
 * entry is selected through ShowOutLineImage. The close button only hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Newtonsoft.Json;

public class IconBag : MonoBehaviour
{
    public Button iconBag;
    public GameObject panel_Bag;
    public Button buttonClose;

    public GameObject bagPrefabParent;
    public GameObject bagPrefab01;
    public GameObject bagPrefab02;
    public GameObject bagPrefab03;

    public GameObject Bag_Time;//计时器
    public GameObject Bag_JFYL;//金峰玉露
    public GameObject Bag_Time_Sui;//元素计时器随
    public GameObject Bag_Time_Sui_Island;//三拜王座计时器
    // Start is called before the first frame update
    void Start()
    {
        iconBag.onClick.AddListener(delegate () {
            panel_Bag.GetComponent<PanelBag>().ClearDetail();

            // Destroy takes effect at the end of the frame, so the old slots are still under the
            // parent while this same click adds the new ones.
            foreach (Transform t in bagPrefabParent.transform){
                Destroy(t.gameObject);
            }

            string BagString = "";
            int currentSpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
            if(currentSpiritIndex == 0)
            {
                BagString = "S_Bag_Feather";
            }
            else if (currentSpiritIndex == 1)
            {
                BagString = "S_Bag_Snow";
            }
            else if (currentSpiritIndex == 2)
            {
                BagString = "S_Bag_Clover";
            }

            //背包表捷出
            if (PlayerPrefs.HasKey(BagString)){
                List<int[]> BagArray = JsonConvert.DeserializeObject<List<int[]>>(PlayerPrefs.GetString(BagString));
                for (int i = 0; i < BagArray.Count; i++) {
                    // Each entry has the form [id, count]. For example, [12, 1] creates one
                    // Bag_JFYL slot that shows count 1. An id that matches none of the checks
                    // below creates no slot.
                    int xBag = BagArray[i][0];
                    int nBag = BagArray[i][1];

                    if (xBag == 1) {
                        SetbagPrefabOBJ(bagPrefab01, nBag, i);
                    }
                    if (xBag == 2) {
                        SetbagPrefabOBJ(bagPrefab02, nBag, i);
                    }
                    if (xBag == 3) {
                        SetbagPrefabOBJ(bagPrefab03, nBag, i);
                    }
                    if (xBag == 11) {
                        SetbagPrefabOBJ(Bag_Time, nBag, i);
                    }
                    if (xBag == 12) {
                        SetbagPrefabOBJ(Bag_JFYL, nBag, i);
                    }
                    if (xBag == 21) {
                        SetbagPrefabOBJ(Bag_Time_Sui, nBag, i);
                    }
                    if (xBag == 31) {
                        SetbagPrefabOBJ(Bag_Time_Sui_Island, nBag, i);
                    }
                }
            }

            //背包表捷出

            panel_Bag.SetActive(true);
        });

        buttonClose.onClick.AddListener(delegate ()
        {
            panel_Bag.SetActive(false);

        });
    }

    /// <summary>
    /// The i argument is the entry index, not the slot index. If entry 0 has an id with no prefab,
    /// no slot gets selected.
    /// </summary>
    public void SetbagPrefabOBJ(GameObject bagPrefab, int bagCount, int i)
    {
        GameObject IconPlantPrefab = Instantiate(bagPrefab);
        IconPlantPrefab.transform.SetParent(bagPrefabParent.transform);
        // SetParent keeps the world scale by default, so the scale is set back to 1 after
        // parenting.
        IconPlantPrefab.transform.localScale = new Vector3(1, 1, 1);

        IconPlantPrefab.GetComponent<BagItemClick>().SetCount(bagCount);

        if (i == 0)
        {
            IconPlantPrefab.GetComponent<BagItemClick>().ShowOutLineImage(panel_Bag);
        }
    }
}
