using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only registers the task icon and shows it when S_Icon_Flag is 1.
/// </summary>
public class TaskNoIcon : MonoBehaviour
{
    public GameObject Icon_Task;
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
    }
}
