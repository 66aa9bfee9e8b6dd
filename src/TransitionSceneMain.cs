/*
 * Shows a loading screen while the scene named in NextScenesName loads in the background. Start
 * resets the progress bar, refreshes the joystick if it exists, and places thePlan, the player and
 * the camera at the current spirit's saved position when one exists. It then starts the load with
 * activation held back. Update fills the bar by one step per frame once loading reaches about 0.9,
 * and allows activation when it reaches 100.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
public class TransitionSceneMain : MonoBehaviour
{

    private AsyncOperation mAsyncOperation = null;//异步加载对象
    /// <summary>
    /// Advanced by one per frame in Update, so a full bar takes about 100 frames.
    /// </summary>
    private int mCurProgress = 0;//当前进度条长度
    private int progress = 100;//最大进度条长度
    
    public UltimateStatusBar progressBar; 
    private GameObject thePlayer;
    private GameObject theCamera;
    public GameObject thePlan;
    private string CurrentPositionString = "";
    
    // Start is called before the first frame update
    void Start()
    {
        progressBar.UpdateStatus(0.0f, 100.0f);
        // Checked first because the joystick may be absent in this scene.
        if(UltimateJoystick.GetUltimateJoystick("SpiritMove"))
        {
            UltimateJoystick.GetUltimateJoystick("SpiritMove").UpdatePositioning();
        }

        //根据当前角色设置坐标拿到自定义类
        int curS = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if(curS == 0)
        {
            //羽毛
            CurrentPositionString = "CP_Feather";
        }else if(curS == 1)
        {
            //雪
            CurrentPositionString = "CP_Snow";
        }else if(curS == 2)
        {
            //三叶
            CurrentPositionString = "CP_Clover";
        }

        //获取当前坐标
        thePlayer = GameObject.FindWithTag("Player");
        theCamera = Camera.main.gameObject;

        //主角
        CurrentPosition theCurrentPosition = JsonConvert.DeserializeObject<CurrentPosition>(PlayerPrefs.GetString(CurrentPositionString));
        // On a fresh install no position is saved yet: the player is not placed, and the next
        // scene still loads.
        if (theCurrentPosition != null)
        {
            // The plane is placed 0.081 below the saved position.
            thePlan.transform.position = new Vector3(theCurrentPosition.poX,theCurrentPosition.poY -0.081f,theCurrentPosition.poZ);
            thePlayer.transform.localPosition = new Vector3(theCurrentPosition.poX,theCurrentPosition.poY,theCurrentPosition.poZ);
            thePlayer.transform.localRotation = Quaternion.Euler(0f,theCurrentPosition.roY,0f);
            //相机位置
            theCamera.transform.localPosition = new Vector3(theCurrentPosition.poX,theCurrentPosition.poY,theCurrentPosition.poZ);
            //视角定位
            thePlayer.GetComponent<SPlayer>().SetCameraTargetX(theCurrentPosition.cameraY);
        }
        
        // The coroutine runs synchronously up to its first yield, so mAsyncOperation is already
        // set when Update first reads it.
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
       
		mAsyncOperation = SceneManager.LoadSceneAsync(PlayerPrefs.GetString("NextScenesName"));
		// With activation held back, Unity stops the load's progress at 0.9 and does not switch
		// scenes until Update allows it.
		mAsyncOperation.allowSceneActivation = false;

        while (mAsyncOperation.isDone == false && mAsyncOperation.progress < 1.0f)
		{
			
			yield return mAsyncOperation;
		} 
    }

    void Update()
    {
        // 0.899 sits just under the 0.9 where a held-back load pauses, so the bar only starts
        // filling once the load is ready.
        if (mAsyncOperation.progress >= 0.899)
        {   
                progress = 100;       
                // The bar is drawn before the increment, so it shows the previous frame's value.
                // At 100 it draws a full bar, and the else branch allows activation.
                progressBar.UpdateStatus(mCurProgress, progress);
                if(mCurProgress < progress)
                {
                    mCurProgress++;
                }else if(mCurProgress>=100)
                {
                    mAsyncOperation.allowSceneActivation = true;
                }
        }

        

    }
    
}
