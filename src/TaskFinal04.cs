/*
 * Runs the boss stage of the F03_01 task and its timed finale. Start records the player, chooses
 * the spirit's key and sets the scene from its value. A value of "1" shows the boss with its cure
 * object and the tips, while "2" hides them and opens the portal. Clicking Close_Btn starts five
 * coroutines at once, and their waits of 2, 4, 6, 8 and 10 seconds all count from that click.
 * PartnerShow has to run first because it fills the Animator fields that the later attacks use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskFinal04 : MonoBehaviour
{
    public GameObject Icon_Task;
    /// <summary>
    /// Found by the Player tag in Start; the click handler and TheFinal call SPlayer on it.
    /// </summary>
    private GameObject ThePlayer;
    public Button Btn_Cure_MoQi;
    public GameObject MoQi_Obj;
    public GameObject the_cure_coll;
    public GameObject chuansongmen;
    public GameObject the_Tips;
    public Button Close_Btn;
    public GameObject Panel_Tips;
    public GameObject Moqi_Ball_01;
    public GameObject Moqi_Ball_02;
    public GameObject Moqi_Ball_03;
    public GameObject Moqi_Ball_04;
    public GameObject Moqi_Ball_05;
    public GameObject Partner_01;
    public GameObject Partner_02;
    public GameObject Partner_03;
    public GameObject Partner_04;
    /// <summary>
    /// Filled only by PartnerShow, then read by the later attack coroutines and the Stop_Animation
    /// routines.
    /// </summary>
    private Animator Animator_01;
    private Animator Animator_02;
    private Animator Animator_03;
    private Animator Animator_04;
    public GameObject Fox_Hu_Dun;
    public GameObject Attack_Effect_Bai;
    public GameObject Attack_Effect_Bai_Defense;
    public GameObject Attack_Effect_Bird;
    public GameObject Attack_Effect_Xian;
    public GameObject the_Tips_Final;
    public GameObject MoQi_JinGu;
    public GameObject MoQi_JinGu_Coll;
    public GameObject DuiHuaKuangColl;
    /// <param name="flag">flag 1显示 0隐藏</param>
    public void ShowHideBtn_MoQi(int flag)
    {
        if (flag == 1)
        {
            Btn_Cure_MoQi.gameObject.SetActive(true);
        }
        else 
        {
            Btn_Cure_MoQi.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Sets Attack back to 0 after 0.2 seconds, so each attack is a short pulse of the parameter
    /// rather than a lasting state.
    /// </summary>
    IEnumerator Stop_Animation_01(){
        yield return new WaitForSeconds(0.2f);
        Animator_01.SetInteger("Attack", 0);
    }
    IEnumerator Stop_Animation_02(){
        yield return new WaitForSeconds(0.2f);
        Animator_02.SetInteger("Attack", 0);
    }
    IEnumerator Stop_Animation_03(){
        yield return new WaitForSeconds(0.2f);
        Animator_03.SetInteger("Attack", 0);
    }
    IEnumerator Stop_Animation_04(){
        yield return new WaitForSeconds(0.2f);
        Animator_04.SetInteger("Attack", 0);
    }
    /// <summary>
    /// Fires 2 s after the click: shows the four partners, caches their Animators, pulses the first
    /// partner's attack and shows Fox_Hu_Dun.
    /// </summary>
    IEnumerator PartnerShow(){
        yield return new WaitForSeconds(2f);
        Partner_01.SetActive(true);
        Partner_02.SetActive(true);
        Partner_03.SetActive(true);
        Partner_04.SetActive(true);
        Animator_01 = Partner_01.GetComponent<Animator>();
        Animator_02 = Partner_02.GetComponent<Animator>();
        Animator_03 = Partner_03.GetComponent<Animator>();
        Animator_04 = Partner_04.GetComponent<Animator>();
        Animator_01.SetInteger("Attack", 1);
        StartCoroutine(Stop_Animation_01()); 
        Fox_Hu_Dun.SetActive(true); 
    }
    /// <summary>
    /// Fires at 4 s, hides Fox_Hu_Dun again and starts the second partner's attack. Animator_02 is
    /// only set because PartnerShow ran 2 seconds earlier.
    /// </summary>
    IEnumerator AttackStart(){
        yield return new WaitForSeconds(4f);
        Fox_Hu_Dun.SetActive(false);
        Animator_02.SetInteger("Attack", 1);
        StartCoroutine(Stop_Animation_02()); 
        Attack_Effect_Bai_Defense.SetActive(true);
        Attack_Effect_Bai.SetActive(true);
    }
    /// <summary>
    /// Fires at 6 s with the third partner's attack.
    /// </summary>
    IEnumerator AttackStart_02(){
        yield return new WaitForSeconds(6f);
        Animator_03.SetInteger("Attack", 1);
        StartCoroutine(Stop_Animation_03());
        Attack_Effect_Bird.SetActive(true); 
    }
    /// <summary>
    /// Fires at 8 s with the fourth partner's attack.
    /// </summary>
    IEnumerator AttackStart_03(){
        yield return new WaitForSeconds(8f);
        Animator_04.SetInteger("Attack", 1);
        StartCoroutine(Stop_Animation_04()); 
        Attack_Effect_Xian.SetActive(true);
    }
    /// <summary>
    /// Fires at 10 s and closes the fight: it hides the boss and its objects, sets the player speed
    /// to 3, enables DuiHuaKuangColl and the portal, and saves the finished state.
    /// </summary>
    IEnumerator TheFinal(){
        yield return new WaitForSeconds(10f);
        MoQi_Obj.SetActive(false);
        // Turning the tip off before turning it on makes Unity disable and re-enable it even when
        // it was already active.
        the_Tips_Final.SetActive(false);
        the_Tips_Final.SetActive(true);
        the_Tips_Final.GetComponent<MyTips>().HideTips();
        MoQi_JinGu.SetActive(false);
        MoQi_JinGu_Coll.SetActive(false);
        ThePlayer.GetComponent<SPlayer>().SetPlayerSpeed(3f);
        DuiHuaKuangColl.SetActive(true);
        chuansongmen.SetActive(true);
        // Saving "2" makes a later Start of this scene show the finished state. TaskFinal03 reads
        // "2" as the drooping tree with the portal closed.
        PlayerPrefs.SetString(Task01String,"2");
    }
    /// <summary>
    /// Set in Start and read by TheFinal, which runs at least 10 seconds after a click.
    /// </summary>
    private string Task01String="";
    // Start is called before the first frame update
    void Start()
    {
        ThePlayer = GameObject.FindWithTag("Player");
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
            Task01String = "Task_Feather_F03_01";
        }
        else if(spiritindex == 1)
        {
            Task01String = "Task_Snow_F03_01";
        }
        else if(spiritindex == 2)
        {
            Task01String = "Task_Clover_F03_01";
        }
        if(!PlayerPrefs.HasKey(Task01String))
        {
           PlayerPrefs.SetString(Task01String,"0");
        }
        string sString=PlayerPrefs.GetString(Task01String);
        // Values other than "1" and "2", such as the seeded "0" or "3", leave all four objects as
        // the scene placed them.
        if(sString == "1")
        {
            MoQi_Obj.SetActive(true);
            the_cure_coll.SetActive(true);
            chuansongmen.SetActive(false);
            the_Tips.SetActive(true);
        }
        else if (sString == "2")
        {
            MoQi_Obj.SetActive(false);
            the_cure_coll.SetActive(false);
            chuansongmen.SetActive(true);
            the_Tips.SetActive(false);
        }
        // The listener is registered once in Start, and every click starts all five coroutines
        // again with their waits counted from zero.
        Close_Btn.onClick.AddListener(() => {
            Panel_Tips.SetActive(false);
            ThePlayer.GetComponent<SPlayer>().SetCameraTargetX(90f);
            Moqi_Ball_01.SetActive(true);
            Moqi_Ball_02.SetActive(true);
            Moqi_Ball_03.SetActive(true);
            Moqi_Ball_04.SetActive(true);
            Moqi_Ball_05.SetActive(true);
            // The coroutines are started together rather than chained, so their delays overlap:
            // PartnerShow runs at 2 s, the attacks at 4, 6 and 8 s, and TheFinal at 10 s.
            StartCoroutine(PartnerShow()); 
            StartCoroutine(AttackStart()); 
            StartCoroutine(AttackStart_02()); 
            StartCoroutine(AttackStart_03()); 
            StartCoroutine(TheFinal()); 
        });
    }
}
