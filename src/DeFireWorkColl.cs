/*
 * Works as a teleport point. While a Player-tagged collider is inside the trigger it shows a
 * delivery icon. It shows a repair icon only when the spirit's saved bag holds an entry whose
 * first number is 31. The delivery icon opens a panel of three map buttons. Each map button saves
 * the destination scene and spawn values as JSON under the spirit's CP_ and RP_ keys, stores the
 * scene path under NextScenesName and loads the transition scene. All key names are chosen once in
 * Start from CurrentSpiritIndex.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DeFireWorkColl : MonoBehaviour
{
    public Button icon_Delivery;
    public GameObject Panel_Delivery;
    public Button icon_Delivery_Close;
    public Button icon_Repair;

    public Button btn_Map_01;
    public Button btn_Map_02;
    public Button btn_Map_03;
    /// <summary>
    /// Prefs key names for the selected spirit's current position, return position and bag. They
    /// are filled in Start and stay empty strings for an index other than 0, 1 or 2.
    /// </summary>
    string CPString = "";
    string RPString = "";
    string BagString = "";
    void Start()
    {
        int Index = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (Index == 0)
        {
            CPString = "CP_Feather";
            RPString = "RP_Feather";
            BagString = "S_Bag_Feather";
        }
        else if (Index == 1)
        {
            CPString = "CP_Snow";
            RPString = "RP_Snow";
            BagString = "S_Bag_Snow";

        }
        else if (Index == 2)
        {
            CPString = "CP_Clover";
            RPString = "RP_Clover";
            BagString = "S_Bag_Clover";
        }
        //传送panel打开
        icon_Delivery.onClick.AddListener(delegate ()
        {
            Panel_Delivery.SetActive(true);



        });
        icon_Delivery_Close.onClick.AddListener(delegate ()
        {
            Panel_Delivery.SetActive(false);

        });

        btn_Map_01.onClick.AddListener(delegate ()
        {
            // The SpiritMove joystick is looked up by name on every click, just before the scene
            // is left.
            UltimateJoystick.GetUltimateJoystick("SpiritMove").UpdatePositioning();

            //当前位置记录
            CurrentPosition currentPosition = new CurrentPosition("Spirits_Assets/Scenes/Maps/Island02/Island02", 2f, -0.05f, 0f, 0f, 0f);
            // Both records share the scene path and the first four numbers. CurrentPosition takes
            // one more value (0 here, -45 for Island03) that ReturnCityPosition does not.
            ReturnCityPosition returnCityPosition = new ReturnCityPosition("Spirits_Assets/Scenes/Maps/Island02/Island02", 2f, -0.05f, 0f, 0f);


            //记入位置坐标信息
            PlayerPrefs.SetString(CPString, JsonConvert.SerializeObject(currentPosition));
            PlayerPrefs.SetString(RPString, JsonConvert.SerializeObject(returnCityPosition));


            // The destination path goes into NextScenesName before LoadScene. That way it is
            // already stored when the transition scene loads.
            PlayerPrefs.SetString("NextScenesName", "Spirits_Assets/Scenes/Maps/Island02/Island02");
            SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");

        });
        btn_Map_02.onClick.AddListener(delegate ()
        {
            UltimateJoystick.GetUltimateJoystick("SpiritMove").UpdatePositioning();
            //当前位置记录
            CurrentPosition currentPosition = new CurrentPosition("Spirits_Assets/Scenes/Maps/Island03/Island03", 2.75f, -0.32f, -2.6f, 0f, -45f);
            // Same steps as Map 01, with the Island03 scene path and spawn values.
            ReturnCityPosition returnCityPosition = new ReturnCityPosition("Spirits_Assets/Scenes/Maps/Island03/Island03", 2.75f, -0.32f, -2.6f, 0f);


            //记入位置坐标信息
            PlayerPrefs.SetString(CPString, JsonConvert.SerializeObject(currentPosition));
            PlayerPrefs.SetString(RPString, JsonConvert.SerializeObject(returnCityPosition));

            PlayerPrefs.SetString("NextScenesName", "Spirits_Assets/Scenes/Maps/Island03/Island03");
            SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");

        });
        btn_Map_03.onClick.AddListener(delegate ()
        {
            UltimateJoystick.GetUltimateJoystick("SpiritMove").UpdatePositioning();

            //当前位置记录
            CurrentPosition currentPosition = new CurrentPosition("Spirits_Assets/Scenes/Maps/Island04/Island04", 0f, 0.25f, 4f, 0f, 0f);
            // Same steps as Map 01, with the Island04 scene path and spawn values.
            ReturnCityPosition returnCityPosition = new ReturnCityPosition("Spirits_Assets/Scenes/Maps/Island04/Island04", 0f, 0.25f, 4f, 0f);


            //记入位置坐标信息
            PlayerPrefs.SetString(CPString, JsonConvert.SerializeObject(currentPosition));
            PlayerPrefs.SetString(RPString, JsonConvert.SerializeObject(returnCityPosition));

            PlayerPrefs.SetString("NextScenesName", "Spirits_Assets/Scenes/Maps/Island04/Island04");
            SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");

        });
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            icon_Delivery.gameObject.SetActive(true);

            // With no saved bag, the repair icon stays hidden. With a bag, FindBagItem decides.
            // Example: bag [[5,2],[31,1]] shows the icon, while [[5,2]] hides it.
            if (PlayerPrefs.HasKey(BagString))
            {
                List<int[]> bagItems = JsonConvert.DeserializeObject<List<int[]>>(PlayerPrefs.GetString(BagString));
                int[] Jinkuang = bagItems.Find(FindBagItem);
                if (Jinkuang == null)
                    icon_Repair.gameObject.SetActive(false);
                else icon_Repair.gameObject.SetActive(true);
            }
            else icon_Repair.gameObject.SetActive(false);



        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Both icons hide on exit, so the repair icon's visibility is worked out again on
            // every entry.
            icon_Delivery.gameObject.SetActive(false);
            icon_Repair.gameObject.SetActive(false);

        }

    }
    /// <summary>
    /// Predicate for List.Find. It matches the first entry whose element 0 is 31 and ignores the
    /// count in element 1, so each entry needs at least one element.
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
