/*
 * Restores the rock-curing stage from one saved progress string when the scene starts. Start
 * chooses the current spirit's key and seeds it with "0" if absent. It then looks in the string
 * for the digits 1 to 4, one per rock. A found digit shows the healthy rock, hides its cure object
 * and counts toward the 0/4 label. A missing digit shows the drooping rock with its cure object
 * active. The portal is switched on only at 4/4, and the ShowHideBtn_Rock methods just toggle the
 * cure buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskFinal02 : MonoBehaviour
{
    public GameObject Icon_Task;
    public Text Task01Text;
    /// <summary>
    /// Held as GameObjects, so the .gameObject calls in the ShowHideBtn methods return the object
    /// itself.
    /// </summary>
    public GameObject btn_Cure_Rock_01;
    public GameObject btn_Cure_Rock_02;
    public GameObject btn_Cure_Rock_03;
    public GameObject btn_Cure_Rock_04;
    public GameObject rock_Health_01, rock_Health_02, rock_Health_03, rock_Health_04;
    public GameObject rock_Droop_01, rock_Droop_02, rock_Droop_03, rock_Droop_04;
    /// <summary>
    /// Start keeps each of these active only while its rock's digit is missing from the saved
    /// string.
    /// </summary>
    public GameObject rock_cure_coll_01, rock_cure_coll_02, rock_cure_coll_03, rock_cure_coll_04;
    public GameObject chuansongmen;
    /// <summary>
    /// flag 1显示 0隐藏
    /// </summary>
    public void ShowHideBtn_Rock_01(int flag)
    {
        // Only 1 shows the button; 0 or any other value hides it.
        if (flag == 1)
        {
            btn_Cure_Rock_01.gameObject.SetActive(true);
        }
        else 
        {
            btn_Cure_Rock_01.gameObject.SetActive(false);
        }
    }
    public void ShowHideBtn_Rock_02(int flag)
    {
        if (flag == 1)
        {
            btn_Cure_Rock_02.gameObject.SetActive(true);
        }
        else 
        {
            btn_Cure_Rock_02.gameObject.SetActive(false);
        }
    }
    public void ShowHideBtn_Rock_03(int flag)
    {
        if (flag == 1)
        {
            btn_Cure_Rock_03.gameObject.SetActive(true);
        }
        else 
        {
            btn_Cure_Rock_03.gameObject.SetActive(false);
        }
    }
    public void ShowHideBtn_Rock_04(int flag)
    {
        if (flag == 1)
        {
            btn_Cure_Rock_04.gameObject.SetActive(true);
        }
        else 
        {
            btn_Cure_Rock_04.gameObject.SetActive(false);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Needs an object tagged AllGScript carrying SAllGScript in the loaded scene, since
        // FindWithTag returns null when none is found.
        GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetTaskIcon(Icon_Task);
        //设置task的icon显示与消失
        if(PlayerPrefs.GetInt("S_Icon_Flag") == 1)
        {
            Icon_Task.SetActive(true);
        }else{
            Icon_Task.SetActive(false);
        }
        string Task01String="";
        int spiritindex = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if(spiritindex == 0)
        {
            Task01String = "Task_Feather_F02_01";
        }
        else if(spiritindex == 1)
        {
            Task01String = "Task_Snow_F02_01";
        }
        else if(spiritindex == 2)
        {
            Task01String = "Task_Clover_F02_01";
        }
        
        // Seeding gives a new player the string "0", which holds none of the digits 1 to 4, so all
        // four rocks start drooping.
        if(!PlayerPrefs.HasKey(Task01String))
        {
           PlayerPrefs.SetString(Task01String,"0");
        }
        int doneflag=0;
        string sString=PlayerPrefs.GetString(Task01String);
        // A digit counts only when it sits after the first character. For example, "0134" cures
        // rocks 1, 3 and 4, sets doneflag to 3 and gives the label 3/4.
        if(sString.IndexOf("1") > 0)
        {
            doneflag+=1;
            rock_Droop_01.SetActive(false);
            rock_Health_01.SetActive(true);
            rock_cure_coll_01.SetActive(false);
        }
        else
        {
            rock_Droop_01.SetActive(true);
            rock_Health_01.SetActive(false);
            rock_cure_coll_01.SetActive(true);
        }
        if (sString.IndexOf("2") > 0)
        {
            doneflag+=1;
            rock_Droop_02.SetActive(false);
            rock_Health_02.SetActive(true);
            rock_cure_coll_02.SetActive(false);
        }
        else
        {
            rock_Droop_02.SetActive(true);
            rock_Health_02.SetActive(false);
            rock_cure_coll_02.SetActive(true);
        }
        if(sString.IndexOf("3") > 0)
        {
            doneflag+=1;
            rock_Droop_03.SetActive(false);
            rock_Health_03.SetActive(true);
            rock_cure_coll_03.SetActive(false);
        }
        else
        {
            rock_Droop_03.SetActive(true);
            rock_Health_03.SetActive(false);
            rock_cure_coll_03.SetActive(true);
        }
        if(sString.IndexOf("4") > 0)
        {
            doneflag+=1;
            rock_Droop_04.SetActive(false);
            rock_Health_04.SetActive(true);
            rock_cure_coll_04.SetActive(false);
        }
        else
        {
            rock_Droop_04.SetActive(true);
            rock_Health_04.SetActive(false);
            rock_cure_coll_04.SetActive(true);
        }
        //根据doneflag完成情况更新文字进度
        if(doneflag == 0)
        {
            // Four checks, each adding at most one, keep doneflag between 0 and 4, so one branch
            // always sets the label.
            Task01Text.text = "任务进度：0/4"; 
        }
        else if (doneflag == 1)
        {
            Task01Text.text = "任务进度：1/4";
        }
        else if (doneflag == 2)
        {
             Task01Text.text = "任务进度：2/4";
        }
        else if (doneflag == 3)
        {
             Task01Text.text = "任务进度：3/4";
        }
        else if (doneflag == 4)
        {
             Task01Text.text = "任务进度：4/4";
             // Below 4/4 the portal keeps whatever state the scene gave it.
             chuansongmen.SetActive(true);
        }
        
    }
}
