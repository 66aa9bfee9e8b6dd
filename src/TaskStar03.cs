/*
 * Shows the JinFenYuLu object only when the current spirit's saved bag has no id-12 entry, or when
 * no bag is saved at all. It passes null to SetTaskIcon, so this scene registers no task icon.
 */
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;

public class TaskStar03 : MonoBehaviour {
    public GameObject JinFenYuLu;

    void Start(){
        GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetTaskIcon(null);
        FindJinFenYuLu();
    }

    public void FindJinFenYuLu(){
        string BagString = "";
        int currentSpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (currentSpiritIndex == 0) {
            BagString = "S_Bag_Feather";
        }
        else if (currentSpiritIndex == 1) {
            BagString = "S_Bag_Snow";
        }
        else if (currentSpiritIndex == 2) {
            BagString = "S_Bag_Clover";
        }

        if (PlayerPrefs.HasKey(BagString)) {
            List<int[]> BagArray = JsonConvert.DeserializeObject<List<int[]>>(PlayerPrefs.GetString(BagString));
            // With FindBagItem as the predicate, null means no entry has id 12. For example,
            // [[11,1]] shows the object and [[12,1]] hides it.
            if (BagArray.Find(FindBagItem) == null){
                JinFenYuLu.SetActive(true);
            }
            else {
                JinFenYuLu.SetActive(false);
            }
        }
        else {
            JinFenYuLu.SetActive(true);
        }
    }
    public bool FindBagItem(int[] Item){
        if (Item[0] == 12) {
            return true;
        }
        else {
            return false;
        }
    }
}
