/*
 * Reveals the Shenlu object once the current spirit's bag holds at least three of item 21, the
 * pickup that GetRainTime adds. Entering the trigger with a count of 3 or more shows the button.
 * Clicking it shows Shenlu, plays the tip and sound, sets the spirit's R03_01 task key to 1,
 * removes the id-21 entries from the bag and destroys this object.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowShenLu : MonoBehaviour
{
    public GameObject Shenlu;
    public GameObject TheTips;
    public GameObject TheSound;
    public Button btn_Show_Shenlu;
    void Start()
    {
        btn_Show_Shenlu.onClick.AddListener(()=> {
            Shenlu.SetActive(true);
            TheTips.SetActive(false);
            TheTips.SetActive(true);
            TheTips.GetComponent<MyTips>().HideTips();
            TheSound.GetComponent<AudioSource>().Play();

            string TaskString = "";
            string BagName = "";
            int currentSpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
            if (currentSpiritIndex == 0)
            {
                TaskString = "Task_Feather_R03_01";
                BagName = "S_Bag_Feather";
            }
            else if (currentSpiritIndex == 1)
            {
                TaskString = "Task_Snow_R03_01";
                BagName = "S_Bag_Snow";
            }
            else if (currentSpiritIndex == 2)
            {
                TaskString = "Task_Clover_R03_01";
                BagName = "S_Bag_Clover";
            }
            PlayerPrefs.SetInt(TaskString, 1);
            // The click path reads the bag without a HasKey check. The button is shown only after
            // OnTriggerEnter has found the bag.
            List<int[]> abList = JsonConvert.DeserializeObject<List<int[]>>(PlayerPrefs.GetString(BagName));
            // Removing the entries spends the whole stack at once instead of subtracting 3 from
            // the count.
            for (int zz = 0; zz < abList.Count; zz++)
            {
                if (abList[zz][0] == 21)
                {

                    abList.Remove(abList[zz]);

                }
            }
            string abstring = JsonConvert.SerializeObject(abList);
            PlayerPrefs.SetString(BagName, abstring);
            btn_Show_Shenlu.gameObject.SetActive(false);
            // The button object is hidden separately first, because it is not a child that this
            // Destroy would remove.
            Destroy(gameObject);
           
        });
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            
            string BagName = "";
            int currentSpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
            if (currentSpiritIndex == 0)
            {
                BagName = "S_Bag_Feather";
            }
            else if (currentSpiritIndex == 1)
            {
                BagName = "S_Bag_Snow";
            }
            else if (currentSpiritIndex == 2)
            {
                BagName = "S_Bag_Clover";
            }

            if (PlayerPrefs.HasKey(BagName))
            {
                List<int[]> abList = JsonConvert.DeserializeObject<List<int[]>>(PlayerPrefs.GetString(BagName));
                int[] item = abList.Find(FindBagItem);

                // The second element is the count that GetRainTime increments. For example, [21,
                // 2] keeps the button hidden and [21, 3] shows it.
                if (item != null && item[1] >= 3)
                {
                    // Unlike PortalRange, nothing here hides the button when the player leaves.
                    btn_Show_Shenlu.gameObject.SetActive(true);
                }

            }
        }
    }
    public bool FindBagItem(int[] Item)
    {
        if (Item[0] == 21)
            return true;
        return false;
    }

}
