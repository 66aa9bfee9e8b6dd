/*
 * Handles a one-time pickup, keyed by recordId, for the current spirit (PlayerPrefs
 * CurrentSpiritIndex 0, 1 or 2). On Start the object hides itself if recordId is already in that
 * spirit's record list, so a collected pickup stays gone after a reload. The first touch adds an
 * entry with id 21 to the spirit's bag, a JSON list of int pairs. It then shows the tip and plays
 * the sound, appends recordId to the record list and deactivates the object.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GetRainTime : MonoBehaviour
{

    public GameObject GetTimeTips;
    public GameObject SoundGetTimeLight;
    public string recordId;
    /// <summary>
    /// Keeps repeated trigger contacts within one activation from calling GetTime more than once.
    /// </summary>
    bool GetItemFlag;

    void Start()
    {
        string BagName = "";
        int currentSpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (currentSpiritIndex == 0)
        {
            BagName = "S_BagRecord_Feather";
        }
        else if (currentSpiritIndex == 1)
        {
            BagName = "S_BagRecord_Snow";
        }
        else if (currentSpiritIndex == 2)
        {
            BagName = "S_BagRecord_Clover";
        }

        if (PlayerPrefs.HasKey(BagName))
        {
            List<string> recordIdList = JsonConvert.DeserializeObject<List<string>>(PlayerPrefs.GetString(BagName));
           
            // IndexOf returns -1 when recordId is absent, which keeps the pickup visible.
            int index = recordIdList.IndexOf(recordId);

            if (index == -1) {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }

        }
        else {
            gameObject.SetActive(true);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !GetItemFlag)
        {
            GetItemFlag = true;

            GetTime();
        }
    }

    public void GetTime() {

        string BagName = "";
        string BagRName = "";
        int currentSpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (currentSpiritIndex == 0)
        {
            BagName = "S_Bag_Feather";
            BagRName = "S_BagRecord_Feather";
        }
        else if (currentSpiritIndex == 1)
        {
            BagName = "S_Bag_Snow";
            BagRName = "S_BagRecord_Snow";
        }
        else if (currentSpiritIndex == 2)
        {
            BagName = "S_Bag_Clover";
            BagRName = "S_BagRecord_Clover";
        }



        if (PlayerPrefs.HasKey(BagName))
        {
            List<int[]> abList = JsonConvert.DeserializeObject<List<int[]>>(PlayerPrefs.GetString(BagName));
            // Bag entries are [id, count] arrays. Find returns the first entry whose id
            // FindBagItem matches, or null.
            int[] item = abList.Find(FindBagItem);
            if (item == null)
            {
                int[] temp = { 21, 1 };

                // A new stack starts at count 1 and goes at the front of the bag.
                abList.Insert(0, temp);
            }
            else
            {
                // item is the list's own array, so the increment is in abList before it is
                // serialized. For example, [21, 2] becomes [21, 3].
                item[1]++;

            }
            string abstring = JsonConvert.SerializeObject(abList);
            PlayerPrefs.SetString(BagName, abstring);
        }
        else
        {
            List<int[]> abList = new List<int[]>();
            int[] temp = { 21, 1 };

            abList.Insert(0, temp);
            string abstring = JsonConvert.SerializeObject(abList);
            PlayerPrefs.SetString(BagName, abstring);
        }
        GetTimeTips.SetActive(false);
        // Deactivating first makes the reactivation take effect even when the tip is still showing
        // from an earlier pickup.
        GetTimeTips.SetActive(true);
        GetTimeTips.GetComponent<MyTips>().HideTips();
        SoundGetTimeLight.GetComponent<AudioSource>().Play();

        List<string> recordIdList;
        if (PlayerPrefs.HasKey(BagRName))
        {
            recordIdList = JsonConvert.DeserializeObject<List<string>>(PlayerPrefs.GetString(BagRName));
            // Add does not check for duplicates. The GetItemFlag guard and the Start check are
            // what keep each recordId to one entry.
            recordIdList.Add(recordId);

        }
        else
        {
            recordIdList = new List<string>();
            recordIdList.Add(recordId);

        }

            string recordIdString = JsonConvert.SerializeObject(recordIdList);
        PlayerPrefs.SetString(BagRName, recordIdString);

        gameObject.SetActive(false);
    }
    public bool FindBagItem(int[] Item)
    {
        if (Item[0] == 21)
            return true;
        return false;
    }
}
