/*
 * On scene start, places the player and the main camera at the current spirit's saved position,
 * read as JSON from PlayerPrefs. It then checks whether mapId is already in the spirit's saved map
 * list. On a first visit it plays a sound, saves the map to the list, shows the tips and grants 5
 * experience through SetPlayerPrefab.
 */
using UnityEngine;
using Newtonsoft.Json;
public class SceneStartNoUP : MonoBehaviour
{
    private GameObject thePlayer;
    private GameObject theCamera;
    private string CurrentPositionString = "";
    private string SInfoStirng = "";
    /// <summary>
    /// The map identifier recorded in SpiritMaps on the first visit to this scene.
    /// </summary>
    public int mapId;
    public GameObject TheTips;
    public GameObject NewMapSound;
    // Start is called before the first frame update
    void Start()
    {
        //根据当前角色设置坐标拿到自定义类
        int curS = PlayerPrefs.GetInt("CurrentSpiritIndex");
        // Spirit indexes 0, 1 and 2 select both the position key and the info key.
        if(curS == 0)
        {
            //羽毛
            CurrentPositionString = "CP_Feather";
            SInfoStirng = "S_Info_Feather";
        }else if(curS == 1)
        {
            //雪
            CurrentPositionString = "CP_Snow";
            SInfoStirng = "S_Info_Snow";
        }else if(curS == 2)
        {
            //三叶
            CurrentPositionString = "CP_Clover";
            SInfoStirng = "S_Info_Clover";
        }

        // Refreshes the SpiritMove joystick's on-screen positioning for this scene.
        UltimateJoystick.GetUltimateJoystick("SpiritMove").UpdatePositioning();
        
        thePlayer = GameObject.FindWithTag("Player");
        theCamera = Camera.main.gameObject;

        //主角
        CurrentPosition theCurrentPosition = JsonConvert.DeserializeObject<CurrentPosition>(PlayerPrefs.GetString(CurrentPositionString));
        // Only the Y rotation is restored; X and Z are set to zero.
        thePlayer.transform.localPosition = new Vector3(theCurrentPosition.poX,theCurrentPosition.poY,theCurrentPosition.poZ);
        thePlayer.transform.localRotation = Quaternion.Euler(0f,theCurrentPosition.roY,0f);
        //相机位置
        theCamera.transform.localPosition = new Vector3(theCurrentPosition.poX,theCurrentPosition.poY,theCurrentPosition.poZ);

        //地图提示
        SpiritInfo theSpiritInfo = JsonConvert.DeserializeObject<SpiritInfo>(PlayerPrefs.GetString(SInfoStirng));
        // IndexOf returns -1 when mapId is not yet in the list, which marks a first visit.
        if(theSpiritInfo.SpiritMaps.IndexOf(mapId) == -1)
        {
            NewMapSound.GetComponent<AudioSource>().Play();
            theSpiritInfo.SpiritMaps.Add(mapId);
            // The info is saved before SpiritUpgrade runs. That method re-reads the same key and
            // writes back the new experience, so the map added here is kept in its record.
            PlayerPrefs.SetString(SInfoStirng,JsonConvert.SerializeObject(theSpiritInfo));
            TheTips.SetActive(false);
            TheTips.SetActive(true);
            // Off and then on re-enables the tips even if they are already active, before HideTips
            // is called.
            TheTips.GetComponent<MyTips>().HideTips();
            //经验增加
            thePlayer.GetComponent<SetPlayerPrefab>().SpiritUpgrade(5);
        }

        
    }
}
