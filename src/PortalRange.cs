/*
 * Shows the open-portal button only while the player is inside the trigger and the current
 * spirit's bag holds an entry with id 11. Leaving the trigger always hides it. The bag is the JSON
 * list of int arrays stored under that spirit's S_Bag_ key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PortalRange : MonoBehaviour
{
    public GameObject Button_Open_Portal;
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

            // With no saved bag the button stays hidden.
            if (PlayerPrefs.HasKey(BagName))
            {



                List<int[]> abList = JsonConvert.DeserializeObject<List<int[]>>(PlayerPrefs.GetString(BagName));
                // Only whether the entry exists matters. Its second element, the count, is not
                // checked.
                int[] item = abList.Find(FindBagItem);
               

                    if (item == null)
                    {

                    Button_Open_Portal.SetActive(false);
                }
                    else
                    {
                    Button_Open_Portal.SetActive(true);
                }

                
            }
            else
            {
                Button_Open_Portal.SetActive(false);
            }
        }
    }


    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player")) {
            Button_Open_Portal.SetActive(false);
        }
    }
    
    /// <summary>
    /// The Find predicate matches on the first element only.
    /// </summary>
    public bool FindBagItem(int[] Item)
    {
       if (Item[0] == 11)
            return true;
        return false;
    }
}
