/*
 * Restores the first area's scene from saved progress when it starts. Start picks three
 * PlayerPrefs keys for the current spirit (index 0, 1 or 2) and seeds any missing key with "0".
 * Digits found in the first key decide which islands are cured and how far the 0/2 counter goes.
 * Digits in the second key decide which boards are healthy, and the exact value "3" in the third
 * key decides which dialogue range is live. The four ShowHideBtn methods only toggle the matching
 * cure button and keep no state of their own.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskFinal01 : MonoBehaviour
{
    /// <summary>
    /// Handed to SAllGScript.SetTaskIcon in Start, then shown or hidden according to the saved
    /// S_Icon_Flag.
    /// </summary>
    public GameObject Icon_Task;
    public Text Task01Text;
    /// <summary>
    /// Start switches each pair together, so exactly one of the cured and uncured versions is
    /// active.
    /// </summary>
    public GameObject island01_Cure_Yes,island01_Cure_No;
    public GameObject island02_Cure_Yes,island02_Cure_No;
    public GameObject muban01_Health;
    public GameObject muban01_Droop;
    public GameObject muban02_Health;
    public GameObject muban02_Droop;
    /// <summary>
    /// Start keeps these active only while the matching board's digit is missing from the second
    /// task key.
    /// </summary>
    public GameObject muban01_Coll;
    public GameObject muban02_Coll;
    public GameObject tree01_Coll,tree02_Coll;
    public Button btn_Cure_Mu_01;
    public Button btn_Cure_Mu_02;
    public Button btn_Cure_Island_01;
    public Button btn_Cure_Island_02;
    /// <summary>
    /// Start turns this on only when both islands are done; below 2/2 it keeps whatever state the
    /// scene gave it.
    /// </summary>
    public GameObject chuansongmen;
    public GameObject DialogueRange_01;
    public GameObject DialogueRange_02;
    /// <summary>
    /// flag 1显示 0隐藏
    /// </summary>
    public void ShowHideBtn_Mu_01(int flag)
    {
        // Only 1 shows the button; 0 or any other value hides it.
        if (flag == 1)
        {
            btn_Cure_Mu_01.gameObject.SetActive(true);
        }
        else 
        {
            btn_Cure_Mu_01.gameObject.SetActive(false);
        }
    }
    public void ShowHideBtn_Mu_02(int flag)
    {
        if (flag == 1)
        {
            btn_Cure_Mu_02.gameObject.SetActive(true);
        }
        else 
        {
            btn_Cure_Mu_02.gameObject.SetActive(false);
        }
    }
    public void ShowHideBtn_Island_01(int flag)
    {
        if (flag == 1)
        {
            btn_Cure_Island_01.gameObject.SetActive(true);
        }
        else 
        {
            btn_Cure_Island_01.gameObject.SetActive(false);
        }
    }
    public void ShowHideBtn_Island_02(int flag)
    {
        if (flag == 1)
        {
            btn_Cure_Island_02.gameObject.SetActive(true);
        }
        else 
        {
            btn_Cure_Island_02.gameObject.SetActive(false);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Needs an object tagged AllGScript carrying SAllGScript in the loaded scene, since
        // FindWithTag returns null when no object has the tag.
        GameObject.FindWithTag("AllGScript").GetComponent<SAllGScript>().SetTaskIcon(Icon_Task);
        //设置task的icon显示与消失
        if(PlayerPrefs.GetInt("S_Icon_Flag") == 1)
        {
            Icon_Task.SetActive(true);
        }else{
            Icon_Task.SetActive(false);
        }
        // Each spirit has its own keys, so progress made with one spirit does not show for
        // another.
        string Task01String="";
        string Task02String="";
        string Task03String="";
        int spiritindex = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if(spiritindex == 0)
        {
            Task01String = "Task_Feather_F01_01";
            Task02String = "Task_Feather_F01_02";
            Task03String = "Task_Feather_F03_01";
        }
        else if(spiritindex == 1)
        {
            Task01String = "Task_Snow_F01_01";
            Task02String = "Task_Snow_F01_02";
            Task03String = "Task_Snow_F03_01";
        }
        else if(spiritindex == 2)
        {
            Task01String = "Task_Clover_F01_01";
            Task02String = "Task_Clover_F01_02";
            Task03String = "Task_Clover_F03_01";
        }
        
        // Seeding with "0" gives the reads below a string with none of the task digits, so a first
        // visit shows everything uncured.
        if(!PlayerPrefs.HasKey(Task01String))
        {
           PlayerPrefs.SetString(Task01String,"0");
        }
        if(!PlayerPrefs.HasKey(Task02String))
        {
           PlayerPrefs.SetString(Task02String,"0");
        }
        if(!PlayerPrefs.HasKey(Task03String))
        {
           PlayerPrefs.SetString(Task03String,"0");
        }
        int doneflag=0;
        string sString=PlayerPrefs.GetString(Task01String);
        // A digit counts only if it appears after the first character. The seeded "0" counts as
        // nothing, and "012" or "021" both mark the two islands done, because the order of later
        // digits does not matter.
        if(sString.IndexOf("1") > 0)
        {
            doneflag+=1;
            island01_Cure_Yes.SetActive(true);
            island01_Cure_No.SetActive(false);
            tree01_Coll.SetActive(false);
        }
        else
        {
            island01_Cure_Yes.SetActive(false);
            island01_Cure_No.SetActive(true);
            tree01_Coll.SetActive(true);
        }
        if (sString.IndexOf("2") > 0)
        {
            doneflag+=1;
            island02_Cure_Yes.SetActive(true);
            island02_Cure_No.SetActive(false);
            tree02_Coll.SetActive(false);
        }
        else
        {
            island02_Cure_Yes.SetActive(false);
            island02_Cure_No.SetActive(true);
            tree02_Coll.SetActive(true);
        }
        //根据doneflag完成情况更新文字进度
        if(doneflag == 0)
        {
            // Each of the two checks adds at most one, so doneflag is 0, 1 or 2 and one branch
            // always matches.
            Task01Text.text = "任务进度：0/2"; 
        }
        else if (doneflag == 1)
        {
            Task01Text.text = "任务进度：1/2";
        }
        else if (doneflag == 2)
        {
             Task01Text.text = "任务进度：2/2";
             chuansongmen.SetActive(true);
        }
        // Uses the same digit rule as the first key, but the boards feed no counter and never open
        // the portal.
        string msString=PlayerPrefs.GetString(Task02String);
        if (msString.IndexOf("1") > 0)
        {
            muban01_Health.SetActive(true);
            muban01_Droop.SetActive(false);
            muban01_Coll.SetActive(false);
        }
        else
        {
            muban01_Health.SetActive(false);
            muban01_Droop.SetActive(true);
            muban01_Coll.SetActive(true);
        }
        if (msString.IndexOf("2") > 0)
        {
            muban02_Health.SetActive(true);
            muban02_Droop.SetActive(false);
            muban02_Coll.SetActive(false);
        }
        else
        {
            muban02_Health.SetActive(false);
            muban02_Droop.SetActive(true);
            muban02_Coll.SetActive(true);
        }
        string yyString = PlayerPrefs.GetString(Task03String);
        // Only the exact value "3" switches to the second dialogue range; "0", "1", "2" or any
        // other string keep the first one.
        if(yyString == "3")
        {
            DialogueRange_01.SetActive(false);
            DialogueRange_02.SetActive(true);
        }else{
            DialogueRange_01.SetActive(true);
            DialogueRange_02.SetActive(false);
        }
    }
}
