/*
 * Holds scene-wide state for the player: a task icon hookup and the name of the cure range the
 * player is in. SetCureRange stores that name. TestSpecialRange uses it to route a skin flag to
 * the button method of the tagged range object that matches.
 */
using UnityEngine;

public class SAllGScript : MonoBehaviour
{
    //Gscript用于存储一些全局变量
    //满足任务的第二次触发条件，可能的方法之一（和TasksManager脚本对话）
    public GameObject iconTaskShowHide;
    public void SetTaskIcon(GameObject IconTask)
    {
        // Forwards the icon to the IconShowHide component on iconTaskShowHide, so that object must
        // carry one.
        iconTaskShowHide.GetComponent<IconShowHide>().SetIconTask(IconTask);
    }

    //isump治疗点初始化
    private string Cure_Range = "no";
    public void SetCureRange(string flag)
    {
        this.Cure_Range = flag;
    }
    public string GetCureRange()
    {
        return this.Cure_Range;
    }

    public void TestSpecialRange(int skinFlag, int skinIndex)
    {
        // Only skin index 2 is routed, and other indexes return without effect. For example, with
        // Cure_Range "Final_Rock_03" and skinIndex 2, the object tagged SkinRangeFinal02 gets
        // ShowHideBtn_Rock_03(skinFlag).
        if(skinIndex == 2)
        {
            //判断isump狗当前身处的治疗手印的位置仅需要判断skinIndex为2时
            if (Cure_Range == "rain02")
            {
                // Each branch looks the range object up by tag at call time, so the tagged object
                // must exist in the loaded scene when this runs.
                UnityEngine.GameObject.FindWithTag("SkinRangeRain02").GetComponent<TaskRain02>().ShowHideBtn(skinFlag);
            }
            else if (Cure_Range == "Final_Mu_01")
            {
                UnityEngine.GameObject.FindWithTag("SkinRangeFinal01").GetComponent<TaskFinal01>().ShowHideBtn_Mu_01(skinFlag);
            }
            else if (Cure_Range == "Final_Mu_02")
            {
                UnityEngine.GameObject.FindWithTag("SkinRangeFinal01").GetComponent<TaskFinal01>().ShowHideBtn_Mu_02(skinFlag);
            }
            else if (Cure_Range == "Final_Island_01")
            {
                UnityEngine.GameObject.FindWithTag("SkinRangeFinal01").GetComponent<TaskFinal01>().ShowHideBtn_Island_01(skinFlag);
            }
            else if (Cure_Range == "Final_Island_02")
            {
                UnityEngine.GameObject.FindWithTag("SkinRangeFinal01").GetComponent<TaskFinal01>().ShowHideBtn_Island_02(skinFlag);
            }
            else if (Cure_Range == "Final_Rock_01")
            {
                UnityEngine.GameObject.FindWithTag("SkinRangeFinal02").GetComponent<TaskFinal02>().ShowHideBtn_Rock_01(skinFlag);
            }
            else if (Cure_Range == "Final_Rock_02")
            {
                UnityEngine.GameObject.FindWithTag("SkinRangeFinal02").GetComponent<TaskFinal02>().ShowHideBtn_Rock_02(skinFlag);
            }
            else if (Cure_Range == "Final_Rock_03")
            {
                UnityEngine.GameObject.FindWithTag("SkinRangeFinal02").GetComponent<TaskFinal02>().ShowHideBtn_Rock_03(skinFlag);
            }
            else if (Cure_Range == "Final_Rock_04")
            {
                UnityEngine.GameObject.FindWithTag("SkinRangeFinal02").GetComponent<TaskFinal02>().ShowHideBtn_Rock_04(skinFlag);
            }
            else if (Cure_Range == "Final_Life_Tree")
            {
                UnityEngine.GameObject.FindWithTag("SkinRangeFinal03").GetComponent<TaskFinal03>().ShowHideBtn_Tree(skinFlag);
            }
            else if (Cure_Range == "Final_Dark")
            {
                UnityEngine.GameObject.FindWithTag("SkinRangeFinal04").GetComponent<TaskFinal04>().ShowHideBtn_MoQi(skinFlag);
            }
        }

    }
}
