/*
 * Tracks a six-step repair task on the first island through an integer counter in PlayerPrefs and
 * the spirit's bag. Start shows the x/6 label and one of the xinzuo_06 to xinzuo_11 objects for
 * counts 0 to 5, or xinzuo_12 at 6 or more. It also unlocks map buttons at counts 3 and 6.
 * Clicking icon_Repair reads the bag as JSON, finds the entry with id 31, adds its amount to the
 * counter, removes the entry and redraws the display. Start and the click handler therefore have
 * to keep the same thresholds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class TaskIsland01 : MonoBehaviour
{
    public GameObject Icon_Task;
    public Text Task01Text;
    public GameObject xinzuo_06,xinzuo_07,xinzuo_08,xinzuo_09,xinzuo_10,xinzuo_11;
    public GameObject xinzuo_12;
    public Button btn_Map_01;
    public Button btn_Map_02;
    public Button btn_Map_03;
    public Button icon_Repair;
    public GameObject SoundRepair,RepairTips;
    private string BagString="";
    private string Task01String="";
    /// <summary>
    /// Predicate for List.Find that matches a bag entry whose first value is 31. Entries are [id,
    /// amount] arrays, which is why the click handler reads the amount from item[1].
    /// </summary>
    public bool FindBagItem(int[] Item) { 
        if(Item[0] == 31){
            return true;
        }else{
            return false;
        }
    } 
    // Start is called before the first frame update
    void Start()
    {
        GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetTaskIcon(Icon_Task);
        //设置task的icon显示与消失
        if(PlayerPrefs.GetInt("S_Icon_Flag") == 1)
        {
            Icon_Task.SetActive(true);
        }else{
            Icon_Task.SetActive(false);
        }
        int spiritindex = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if(spiritindex == 0)
        {
            Task01String = "Task_Feather_I01_01";
            BagString = "S_Bag_Feather";
        }
        else if(spiritindex == 1)
        {
            Task01String = "Task_Snow_I01_01";
            BagString = "S_Bag_Snow";
        }
        else if(spiritindex == 2)
        {
            Task01String = "Task_Clover_I01_01";
            BagString = "S_Bag_Clover";
        }
        
        // Stored as an int, unlike the string keys of the F stages, because the value is a running
        // count.
        if(!PlayerPrefs.HasKey(Task01String))
        {
           PlayerPrefs.SetInt(Task01String,0);
        }
        int doneflag=PlayerPrefs.GetInt(Task01String);
        //根据doneflag完成情况更新文字进度
        if(doneflag >= 6)
        {
            // Counts above 6 still read 6/6.
            Task01Text.text = "任务进度：6/6";
            xinzuo_12.SetActive(true);
            btn_Map_01.gameObject.SetActive(true);
            btn_Map_02.gameObject.SetActive(true);
            btn_Map_03.gameObject.SetActive(true);      
        }
        else
        {
            Task01Text.text = "任务进度："+ doneflag + "/6"; 
            // Map buttons unlock in steps: counts 0 to 2 show map 1, counts 3 to 5 show maps 1 and
            // 2, and 6 or more show all three.
            if(doneflag >= 3){
                btn_Map_01.gameObject.SetActive(true);
                btn_Map_02.gameObject.SetActive(true);
                btn_Map_03.gameObject.SetActive(false);
            }else{
                btn_Map_01.gameObject.SetActive(true);
                btn_Map_02.gameObject.SetActive(false);
                btn_Map_03.gameObject.SetActive(false);
            }
            // Only the xinzuo object matching the count is shown, and a negative count shows none
            // of them.
            if(doneflag == 0)
            {
                xinzuo_06.SetActive(true);       
            }
            else if (doneflag == 1)
            {
                xinzuo_07.SetActive(true);
            }
            else if (doneflag == 2)
            {
                xinzuo_08.SetActive(true);
            }
            else if (doneflag == 3)
            {
                xinzuo_09.SetActive(true);
            }
            else if (doneflag == 4)
            {
                xinzuo_10.SetActive(true);
            }
            else if (doneflag == 5)
            {
                xinzuo_11.SetActive(true);
            }
        }
        icon_Repair.onClick.AddListener(() => {
            // With no saved bag, the icon just hides and the counter does not change.
            if(PlayerPrefs.HasKey(BagString))
            {
                // The bag is a JSON list of int arrays. Find returns the first entry with id 31,
                // or null when there is none, and in that case the icon hides.
                List<int[]> sList =  JsonConvert.DeserializeObject<List<int[]>>(PlayerPrefs.GetString(BagString));
                int[] item = sList.Find(FindBagItem);
                if(item == null)
                {
                    icon_Repair.gameObject.SetActive(false);
                    return;
                }
                // The whole amount is added in one step. For example, a counter of 2 and an entry
                // [31, 3] give 5, which shows 5/6, maps 1 and 2 and xinzuo_11.
                int mNum = item[1];
                icon_Repair.gameObject.SetActive(false);
                SoundRepair.GetComponent<AudioSource>().Play();
                // Turning the tip off before turning it on re-enables it even if it was already
                // showing, before HideTips is called.
                RepairTips.SetActive(false);
                RepairTips.SetActive(true);
                RepairTips.GetComponent<MyTips>().HideTips();
                // The loop drops id-31 entries before the list is serialised, so the bag written
                // back no longer holds the used item.
                for(int j=0;j < sList.Count; j++)
                {
                    if(sList[j][0] ==31){
                        sList.Remove(sList[j]);
                    }
                }
                string newstr = JsonConvert.SerializeObject(sList);
                PlayerPrefs.SetString(BagString,newstr);
                int mDoneFlag=PlayerPrefs.GetInt(Task01String);
                mDoneFlag+=mNum;
                PlayerPrefs.SetInt(Task01String,mDoneFlag);

                // All xinzuo objects are cleared first, because Start already showed the one for
                // the old count.
                xinzuo_06.SetActive(false);
                xinzuo_07.SetActive(false);
                xinzuo_08.SetActive(false);
                xinzuo_09.SetActive(false);
                xinzuo_10.SetActive(false);
                xinzuo_11.SetActive(false);
                xinzuo_12.SetActive(false);
                // Uses the same thresholds as Start, so a change here needs the matching change
                // there.
                if(mDoneFlag >= 6)
                {
                    Task01Text.text = "任务进度：6/6";
                    xinzuo_12.SetActive(true);
                    btn_Map_01.gameObject.SetActive(true);
                    btn_Map_02.gameObject.SetActive(true);
                    btn_Map_03.gameObject.SetActive(true);      
                }
                else
                {
                    Task01Text.text = "任务进度："+ mDoneFlag + "/6"; 
                    if(mDoneFlag >= 3){
                        btn_Map_01.gameObject.SetActive(true);
                        btn_Map_02.gameObject.SetActive(true);
                        btn_Map_03.gameObject.SetActive(false);
                    }else{
                        btn_Map_01.gameObject.SetActive(true);
                        btn_Map_02.gameObject.SetActive(false);
                        btn_Map_03.gameObject.SetActive(false);
                    }
                    if(mDoneFlag == 0)
                    {
                        xinzuo_06.SetActive(true);       
                        return;
                    }
                    if (mDoneFlag == 1)
                    {
                        xinzuo_07.SetActive(true);
                        return;
                    }
                    if (mDoneFlag == 2)
                    {
                        xinzuo_08.SetActive(true);
                        return;
                    }
                    if (mDoneFlag == 3)
                    {
                        xinzuo_09.SetActive(true);
                        return;
                    }
                    if (mDoneFlag == 4)
                    {
                        xinzuo_10.SetActive(true);
                        return;
                    }
                    if (mDoneFlag == 5)
                    {
                        xinzuo_11.SetActive(true);
                        return;
                    }
                }
                
            }
            else
            {
                icon_Repair.gameObject.SetActive(false);
                return;
            }
            return;
        });
    }
}
