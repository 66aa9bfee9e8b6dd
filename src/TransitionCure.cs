/*
 * Runs a loading screen. It places the player, camera and plan object at the position saved in
 * CP_Cure, then starts loading the scene named in NextScenesName after a short delay, with
 * activation held back. A progress bar advances one point per frame, and the new scene is
 * activated only when the bar reaches 100.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Newtonsoft.Json;

public class TransitionCure : MonoBehaviour
{
    private AsyncOperation mAsyncOperation;

    // 储存当前进度百分比整数
    private int mCurProgress;

    // 进度条
    public UltimateStatusBar progressBar;

    GameObject thePlayer;
    GameObject theCamera;
    public GameObject thePlan;
    private int progress = 100;

    void Start()
    {
        mCurProgress = 0;
        progress = 100;
        progressBar.UpdateStatus(0, 100);
        if(UltimateJoystick.GetUltimateJoystick("CureMove"))
            UltimateJoystick.GetUltimateJoystick("CureMove").UpdatePositioning();
        thePlayer = GameObject.FindWithTag("Player");
        theCamera = Camera.main.gameObject;
        // Start needs CP_Cure to exist; StartCureBtn writes it before loading this scene.
        CurrentPosition curPosition = JsonConvert.DeserializeObject<CurrentPosition>(PlayerPrefs.GetString("CP_Cure"));


        thePlan.transform.position =new Vector3(curPosition.poX, curPosition.poY, curPosition.poZ);
        thePlayer.transform.localPosition =new Vector3( curPosition.poX,curPosition.poY,curPosition.poZ);
        thePlayer.transform.localRotation = Quaternion.Euler(new Vector3(0, curPosition.roY, 0));                                                              
        theCamera.transform.localPosition = new Vector3( curPosition.poX,curPosition.poY,curPosition.poZ);
        thePlayer.GetComponent<CurePlayer>().SetCameraTargetX(curPosition.cameraY);
        StartCoroutine(StartCureLoad());
    }

    IEnumerator StartCureLoad()
    {
        yield return new WaitForSeconds(0.6f);
        StartCoroutine(LoadScene());
    }
    IEnumerator LoadScene()
    {
        mAsyncOperation = SceneManager.LoadSceneAsync(PlayerPrefs.GetString("NextScenesName"));
        // With activation held back, Unity keeps the load's progress at 0.9, so this loop keeps
        // yielding until Update allows activation.
        mAsyncOperation.allowSceneActivation = false;
        while (!mAsyncOperation.isDone && mAsyncOperation.progress < 1f)
        {
            yield return mAsyncOperation;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // First phase: the bar climbs to 50 one step per frame, whatever the load progress is.
        if (mCurProgress < 50)
        {
            progressBar.UpdateStatus(mCurProgress, progress);
            if (mCurProgress < progress)
            {
                mCurProgress++;
                return;
            }
        }
        else
        {
            // Second phase waits for 0.9, the point where a held-back load stops, then climbs to
            // 100. At 60 fps the whole bar takes about 100 frames, roughly 1.7 s.
            if (mAsyncOperation != null && mAsyncOperation.progress >= 0.899)
            {
                progress = 100;
                progressBar.UpdateStatus(mCurProgress, progress);

                if (mCurProgress < progress)
                {
                    mCurProgress++;
                    return;
                }

                // Activation waits for a full bar, so the next scene never appears before the bar
                // shows 100.
                if (mCurProgress >= 100)
                    mAsyncOperation.allowSceneActivation = true;
            }
        }
    }
}
