/*
 * Sets up the single-tree stage from the current spirit's F03_01 progress string, the same key
 * that TaskFinal01, TaskFinal04 and TaskMainMap read. Start seeds the key with "0" and then
 * matches its exact value. The values "0", "1" and "2" keep the tree drooping at 0/1 and differ
 * only in the portal, which is on only for "1". The value "3" shows the healthy tree at 1/1 with
 * the portal off.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskFinal03 : MonoBehaviour
{
    public GameObject Icon_Task;
    public Text Task01Text;
    public GameObject btn_Cure_Tree;
    public GameObject Tree_Health;
    public GameObject Tree_Droop;
    public GameObject Tree_cure_coll;
    public GameObject chuansongmen;
    /// <param name="flag">flag 1显示 0隐藏</param>
    public void ShowHideBtn_Tree(int flag)
    {
        // Only 1 shows the cure button; 0 or any other value hides it.
        if (flag == 1)
        {
            btn_Cure_Tree.gameObject.SetActive(true);
        }
        else 
        {
            btn_Cure_Tree.gameObject.SetActive(false);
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
        string Task01String="";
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
        // Values are compared whole, so a string such as "13" matches no branch and every object
        // keeps the state the scene gave it.
        if(sString == "0")
        {
            Tree_Droop.SetActive(true);
            Tree_Health.SetActive(false);
            Tree_cure_coll.SetActive(true);
            Task01Text.text = "任务进度：0/1";
            chuansongmen.SetActive(false);
            return;
        }
        // State "1" opens the portal while the tree still droops and the label stays at 0/1.
        if(sString == "1")
        {
            Tree_Droop.SetActive(true);
            Tree_Health.SetActive(false);
            Tree_cure_coll.SetActive(true);
            Task01Text.text = "任务进度：0/1";
            chuansongmen.SetActive(true);
            return;
        }
        if(sString == "2")
        {
            Tree_Droop.SetActive(true);
            Tree_Health.SetActive(false);
            Tree_cure_coll.SetActive(true);
            Task01Text.text = "任务进度：0/1";
            chuansongmen.SetActive(false);
            return;
        }
        // This is the only state that counts the task as done, and it closes the portal again.
        if(sString == "3")
        {
            Tree_Droop.SetActive(false);
            Tree_Health.SetActive(true);
            Tree_cure_coll.SetActive(false);
            Task01Text.text = "任务进度：1/1";
            chuansongmen.SetActive(false);
        }
            
    }
}
