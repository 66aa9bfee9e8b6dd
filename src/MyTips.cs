/*
 * Lets a tip object hide itself: HideTips starts a coroutine that waits 2 seconds and then
 * deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MyTips : MonoBehaviour
{

    //封装一个启动协程的方法
    public void HideTips()
    {
        //开启协程
        StartCoroutine(this.HideSpiritText());
    }
    //2秒后隐藏组件协程
    IEnumerator HideSpiritText()
    {
        yield return new WaitForSeconds(2.0f);
        this.gameObject.SetActive(false);
    }
}
