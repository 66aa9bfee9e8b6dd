/*
 * Creates a one-time pickup that adds item 31 to the current spirit's saved bag. Start hides the
 * object if recordId is already in the spirit's record list, so a collected pickup stays gone on
 * later loads. The first Player entry calls GetTime. GetTime adds one to the item's count, or
 * inserts a new entry with count 1. It then shows a tip, plays a sound, appends recordId to the
 * record list and turns the object off.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class GetIsland01Time : MonoBehaviour
{
    public GameObject GetTimeTips;
    public GameObject SoundGetTimeLight;
    public string recordId;
    /// <summary>
    /// Set before GetTime runs, so another trigger on this instance cannot award the item a second
    /// time.
    /// </summary>
    bool GetItemFlag;
    // Start is called before the first frame update
    void Start()
    {
        string Str01 = "";
        int Index = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (Index == 0)
            Str01 = "S_BagRecordIs_Feather";
        else if (Index == 1)
            Str01 = "S_BagRecordIs_Snow";
        else if (Index == 2)
            Str01 = "S_BagRecordIs_Clover";


        if (PlayerPrefs.HasKey(Str01))
        {
            List<string> allCostItemID = JsonConvert.DeserializeObject<List<string>>(PlayerPrefs.GetString(Str01));

            // recordId has to be unique per pickup, because any list entry equal to it hides this
            // one.
            int JinkuangIndex = allCostItemID.IndexOf(recordId);
            if (JinkuangIndex == -1)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            gameObject.SetActive(true);
        }


    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !GetItemFlag)
        {
            GetItemFlag = true;

            GetTime();
        }

    }

    public void GetTime()
    {
        string ItemSting = "";
        string AllCostItemIDString = "";

        int Index = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (Index == 0)
        {
            ItemSting = "S_Bag_Feather";
            AllCostItemIDString = "S_BagRecordIs_Feather";
        }
        else if (Index == 1)
        {
            ItemSting = "S_Bag_Snow";
            AllCostItemIDString = "S_BagRecordIs_Snow";
        }
        else if (Index == 2)
        {
            ItemSting = "S_Bag_Clover";
            AllCostItemIDString = "S_BagRecordIs_Clover";

        }


        //获取背包数据
        if (PlayerPrefs.HasKey(ItemSting))
        {
            // The bag is a JSON list of two-int arrays, the item id first and the count second.
            // Example: [[31,2]] becomes [[31,3]], and [[5,1]] becomes [[31,1],[5,1]].
            List<int[]> bagItems = JsonConvert.DeserializeObject<List<int[]>>(PlayerPrefs.GetString(ItemSting));
            // Find returns the array held inside the list, so raising its count in place changes
            // bagItems before it is serialized.
            int[] Jinkuang = bagItems.Find(FindBagItem);
            if (Jinkuang == null)
            {
                int[] NewJinkuang = new int[] { 31, 1 };
                bagItems.Insert(0, NewJinkuang);
            }
            else Jinkuang[1]++;

            string newBagItemsString = JsonConvert.SerializeObject(bagItems);
            PlayerPrefs.SetString(ItemSting, newBagItemsString);

        }
        else
        {
            List<int[]> bagItems = new List<int[]>();
            int[] NewJinkuang = new int[] { 31, 1 };
            bagItems.Insert(0, NewJinkuang);
            string newBagItemsString = JsonConvert.SerializeObject(bagItems);
            PlayerPrefs.SetString(ItemSting, newBagItemsString);
        }


        // Turning the tip off and then on makes it activate again even if it was already showing.
        GetTimeTips.SetActive(false);
        GetTimeTips.SetActive(true);
        GetTimeTips.GetComponent<MyTips>().HideTips();
        SoundGetTimeLight.GetComponent<AudioSource>().Play();
        List<string> allCostItemID = null;
        if (PlayerPrefs.HasKey(AllCostItemIDString))
        {
            allCostItemID = JsonConvert.DeserializeObject<List<string>>(PlayerPrefs.GetString(AllCostItemIDString));

            // This appended recordId is what Start looks for on later loads to keep the pickup
            // hidden.
            allCostItemID.Add(recordId);


        }
        else
        {
            allCostItemID = new List<string>();
            allCostItemID.Add(recordId);
        }
        string newAllCostItemIDString = JsonConvert.SerializeObject(allCostItemID);
        PlayerPrefs.SetString(AllCostItemIDString, newAllCostItemIDString);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Matches bag entries whose first element is 31, the same id that GetTime inserts.
    /// </summary>
    public bool FindBagItem(int[] Item)
    {
        if (Item[0] == 31)
        {
            return true;

        }
        else return false;
    }
}
