/*
 * Runs the spirit selection screen for three fixed slots, 0 Feather, 1 Snow and 2 Clover, each
 * with its own PlayerPrefs keys: S_Info holds a SpiritInfo as JSON, and CP and RP hold a current
 * position and a return position. Start shows each slot either with its saved name and resume
 * button or with a default name and create button, then wires every button. Creating goes through
 * ShowPanelNickName, which stores the slot index, and the confirm handler, which checks the name
 * and writes the slot's keys. Resuming reads the keys back. Both paths then load the transition
 * scene.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
public class ChooseSpirit : MonoBehaviour
{
    public Text Name_Feather;
    public Text Name_Snow;
    public Text Name_Clover;

    public Button Button_New_Feather;
    public Button Button_Old_Feather;
    public Button Button_New_Snow;
    public Button Button_Old_Snow;
    public Button Button_New_Clover;
    public Button Button_Old_Clover;

    public GameObject Panel_NickName;
    public Button Button_Close_NickName;

    public Button Button_NickName_ok;
    public Text NickNameInputText;

    public GameObject NickNameTips;

    /// <summary>
    /// Slot picked by the last create button press, read by the confirm handler. It stays 0 until
    /// ShowPanelNickName sets it.
    /// </summary>
    private int TheSpiritIndex;
    public GameObject Player;
    public GameObject IconSkin;
    public int GetTheSpiritIndex()
    {
        return this.TheSpiritIndex;
    }
    public void SetTheSpiritIndex(int index)
    {
        this.TheSpiritIndex = index;
    }
    //正则判断名字是否符合规则（[\u4e00-\u9fa5]匹配中文字符的正则表达式： [^\x00-\xff] 备注：\u4e00-\u9fa5 是汉字unicode编码的范围）
    public bool RegexName(string str)
    {
        // Accepts 1 to 6 characters, each a CJK ideograph from the range above, an ASCII letter or
        // a digit, and the anchors require the whole string to match. For example "Abc123" passes,
        // while "", "Ab 12" (it contains a space) and "Abcdefg" (7 characters) fail.
        return Regex.IsMatch(str, "^[\u4E00-\u9FA5A-Za-z0-9]{1,6}$");
    }
    //开始游戏的时候点击与选中精灵，设置Panel_NickName
    public void ShowPanelNickName(int index)
    {
        // The index must be stored before the panel opens, because the confirm handler reads it
        // from the field and takes no parameter.
        this.SetTheSpiritIndex(index);
        this.Panel_NickName.SetActive(true);
    }

    void Start()
    {
        // Written as 1 every time this screen starts.
        PlayerPrefs.SetInt("S_Icon_Flag", 1);
        //检测是否已经存在精灵，存在则使用json解析个性化精灵信息
        //先创建一个名为feather的精灵
        if (PlayerPrefs.HasKey("S_Info_Feather"))
        {
            // A saved slot shows its stored name and only the resume button. The Snow and Clover
            // blocks below follow the same pattern with their own keys.
            SpiritInfo spiritInfo_Feather = JsonConvert.DeserializeObject<SpiritInfo>(PlayerPrefs.GetString("S_Info_Feather"));
            this.Name_Feather.text = spiritInfo_Feather.SpiritName;
            this.Button_New_Feather.gameObject.SetActive(false);
            this.Button_Old_Feather.gameObject.SetActive(true);
        }
        else
        {
            // With no save, the slot shows the default name and only the create button.
            this.Name_Feather.text = "幻羽精灵";
            this.Button_New_Feather.gameObject.SetActive(true);
            this.Button_Old_Feather.gameObject.SetActive(false);
        }
        //再创建一个名为snow的精灵
        if (PlayerPrefs.HasKey("S_Info_Snow"))
        {
            SpiritInfo spiritInfo_Snow = JsonConvert.DeserializeObject<SpiritInfo>(PlayerPrefs.GetString("S_Info_Snow"));
            this.Name_Snow.text = spiritInfo_Snow.SpiritName;
            this.Button_New_Snow.gameObject.SetActive(false);
            this.Button_Old_Snow.gameObject.SetActive(true);
        }
        else
        {
            this.Name_Snow.text = "冰雪精灵";
            this.Button_New_Snow.gameObject.SetActive(true);
            this.Button_Old_Snow.gameObject.SetActive(false);
        }
        //再创建一个名为clover的精灵
        if (PlayerPrefs.HasKey("S_Info_Clover"))
        {
            SpiritInfo spiritInfo_Clover = JsonConvert.DeserializeObject<SpiritInfo>(PlayerPrefs.GetString("S_Info_Clover"));
            this.Name_Clover.text = spiritInfo_Clover.SpiritName;
            this.Button_New_Clover.gameObject.SetActive(false);
            this.Button_Old_Clover.gameObject.SetActive(true);
        }
        else
        {
            this.Name_Clover.text = "生命精灵";
            this.Button_New_Clover.gameObject.SetActive(true);
            this.Button_Old_Clover.gameObject.SetActive(false);
        }

        //关闭创建精灵界面
        this.Button_Close_NickName.onClick.AddListener(delegate ()
        {
            this.Panel_NickName.SetActive(false);
        });

        //点击确定创建精灵
        this.Button_NickName_ok.onClick.AddListener(delegate ()
        {
            // The name is read from the displayed Text at click time. If the check fails, nothing
            // is saved and the panel stays open.
            string TheInputText = this.NickNameInputText.text;
            if (this.RegexName(TheInputText))
            {
                //先拿到选中的精灵的序号
                int theSpiritIndex = this.GetTheSpiritIndex();
                //设置个性化的精灵类
                List<int> SpiritMaps = new List<int>();
                // A new spirit starts with its slot index as type, an empty list of visited maps
                // and 0 experience.
                string theSpiritInfo = JsonConvert.SerializeObject(new SpiritInfo(TheInputText, theSpiritIndex, SpiritMaps, 0));
                //把创建好的精灵类送到内存中储存起来检索检索
                //设置当前场景及坐标，普通传送坐标

                string CP_String = "";
                string RP_String = "";
                // Each branch writes CurrentSpiritIndex and its own S_Info key and picks its CP
                // and RP key names. theSpiritIndex comes from the create buttons, which pass 0, 1
                // or 2.
                if(theSpiritIndex == 0)
                {
                    PlayerPrefs.SetInt("CurrentSpiritIndex", 0);
                    PlayerPrefs.SetString("S_Info_Feather", theSpiritInfo);
                    CP_String = "CP_Feather";
                    RP_String = "RP_Feather";
                }
                else if(theSpiritIndex == 1)
                {
                    PlayerPrefs.SetInt("CurrentSpiritIndex", 1);
                    PlayerPrefs.SetString("S_Info_Snow", theSpiritInfo);
                    CP_String = "CP_Snow";
                    RP_String = "RP_Snow";
                }
                else if(theSpiritIndex == 2)
                {
                    PlayerPrefs.SetInt("CurrentSpiritIndex", 2);
                    PlayerPrefs.SetString("S_Info_Clover", theSpiritInfo);
                    CP_String = "CP_Clover";
                    RP_String = "RP_Clover";
                }

                // Experience 0 here matches the 0 stored in the new SpiritInfo.
                Player.GetComponent<SetPlayerPrefab>().SetSpiritMain(theSpiritIndex, 0);
                // A new spirit starts on MainMap at (9, 5.5, 0) with rotation 0. The sixth
                // argument is the camera value, the slot where DeliveryPointer passes its cameraY.
                // The return point is set to the same spot.
                CurrentPosition cp = new CurrentPosition("Spirits_Assets/Scenes/Maps/MainMap/MainMap", 9, 5.5f, 0, 0, 0);
                ReturnCityPosition rc = new ReturnCityPosition("Spirits_Assets/Scenes/Maps/MainMap/MainMap", 9, 5.5f, 0, 0);
                PlayerPrefs.SetString(CP_String, JsonConvert.SerializeObject(cp));
                PlayerPrefs.SetString(RP_String, JsonConvert.SerializeObject(rc));
                //设置下一场景名，跳转场景
                PlayerPrefs.SetString("NextScenesName", "Spirits_Assets/Scenes/Maps/MainMap/MainMap");
                // NextScenesName is written first and holds the map path, while the load itself
                // targets the transition scene.
                SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");

            }
            else
            {
                //如果名字不符合规则，就提示通知
                this.NickNameTips.SetActive(false);
                // Turning the tip off first stops any hide coroutine still pending from an earlier
                // failed attempt, since Unity stops coroutines when an object is deactivated. Each
                // failure then gets a full 2-second display. HideTips needs the object active to
                // start its coroutine.
                this.NickNameTips.SetActive(true);
                this.NickNameTips.GetComponent<MyTips>().HideTips();
            }
        });

        //设置按钮
        this.Button_New_Feather.onClick.AddListener(delegate ()
        {
            this.ShowPanelNickName(0);
        });

        this.Button_Old_Feather.onClick.AddListener(delegate ()
        {
            // This button is only shown when S_Info_Feather existed at Start. Type and experience
            // come from the saved JSON, not from the slot index.
            SpiritInfo spiritInfo_Feather = JsonConvert.DeserializeObject<SpiritInfo>(PlayerPrefs.GetString("S_Info_Feather"));
            Player.GetComponent<SetPlayerPrefab>().SetSpiritMain(spiritInfo_Feather.SpiritType, spiritInfo_Feather.SpiritExp);
            //加载皮肤信息
            if (PlayerPrefs.HasKey("S_Skin_Feather_On_01"))
            {
                // Up to three skin slots are applied in order 01, 02, 03, and a missing key skips
                // that slot.
                int skinIndex = PlayerPrefs.GetInt("S_Skin_Feather_On_01");
                this.IconSkin.GetComponent<SetSkinPrefab>().SetSkinPrefabOn(skinIndex);
            }
            if (PlayerPrefs.HasKey("S_Skin_Feather_On_02"))
            {
                int skinIndex = PlayerPrefs.GetInt("S_Skin_Feather_On_02");
                this.IconSkin.GetComponent<SetSkinPrefab>().SetSkinPrefabOn(skinIndex);
            }
            if (PlayerPrefs.HasKey("S_Skin_Feather_On_03"))
            {
                int skinIndex = PlayerPrefs.GetInt("S_Skin_Feather_On_03");
                this.IconSkin.GetComponent<SetSkinPrefab>().SetSkinPrefabOn(skinIndex);
            }


            // The current slot is recorded before the transition so that later scenes pick the
            // Feather CP and RP keys.
            PlayerPrefs.SetInt("CurrentSpiritIndex", 0);

            // Resuming does not rewrite CP_Feather. Whatever scene was last saved there becomes
            // the destination, whether it came from creation, a DeliveryPointer, map travel or
            // SceneStart's periodic save.
            CurrentPosition cp = JsonConvert.DeserializeObject<CurrentPosition>(PlayerPrefs.GetString("CP_Feather"));
            PlayerPrefs.SetString("NextScenesName", cp.scene);
            SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");
        });

        //设置按钮
        this.Button_New_Snow.onClick.AddListener(delegate ()
        {
            this.ShowPanelNickName(1);
        });

        this.Button_Old_Snow.onClick.AddListener(delegate ()
        {
            // Same sequence as the Feather resume handler, using the Snow keys and slot 1.
            SpiritInfo spiritInfo_Snow = JsonConvert.DeserializeObject<SpiritInfo>(PlayerPrefs.GetString("S_Info_Snow"));
            Player.GetComponent<SetPlayerPrefab>().SetSpiritMain(spiritInfo_Snow.SpiritType, spiritInfo_Snow.SpiritExp);

            //加载皮肤信息
            if (PlayerPrefs.HasKey("S_Skin_Snow_On_01"))
            {
                int skinIndex = PlayerPrefs.GetInt("S_Skin_Snow_On_01");
                this.IconSkin.GetComponent<SetSkinPrefab>().SetSkinPrefabOn(skinIndex);
            }
            if (PlayerPrefs.HasKey("S_Skin_Snow_On_02"))
            {
                int skinIndex = PlayerPrefs.GetInt("S_Skin_Snow_On_02");
                this.IconSkin.GetComponent<SetSkinPrefab>().SetSkinPrefabOn(skinIndex);
            }
            if (PlayerPrefs.HasKey("S_Skin_Snow_On_03"))
            {
                int skinIndex = PlayerPrefs.GetInt("S_Skin_Snow_On_03");
                this.IconSkin.GetComponent<SetSkinPrefab>().SetSkinPrefabOn(skinIndex);
            }
            PlayerPrefs.SetInt("CurrentSpiritIndex", 1);
            CurrentPosition cp = JsonConvert.DeserializeObject<CurrentPosition>(PlayerPrefs.GetString("CP_Snow"));
            PlayerPrefs.SetString("NextScenesName", cp.scene);
            SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");
        });

        //设置按钮
        this.Button_New_Clover.onClick.AddListener(delegate ()
        {
            this.ShowPanelNickName(2);
        });

        this.Button_Old_Clover.onClick.AddListener(delegate ()
        {
            // Same sequence as the Feather resume handler, using the Clover keys and slot 2.
            SpiritInfo spiritInfo_Clover = JsonConvert.DeserializeObject<SpiritInfo>(PlayerPrefs.GetString("S_Info_Clover"));
            Player.GetComponent<SetPlayerPrefab>().SetSpiritMain(spiritInfo_Clover.SpiritType, spiritInfo_Clover.SpiritExp);
            //加载皮肤信息
            if (PlayerPrefs.HasKey("S_Skin_Clover_On_01"))
            {
                int skinIndex = PlayerPrefs.GetInt("S_Skin_Clover_On_01");
                this.IconSkin.GetComponent<SetSkinPrefab>().SetSkinPrefabOn(skinIndex);
            }
            if (PlayerPrefs.HasKey("S_Skin_Clover_On_02"))
            {
                int skinIndex = PlayerPrefs.GetInt("S_Skin_Clover_On_02");
                this.IconSkin.GetComponent<SetSkinPrefab>().SetSkinPrefabOn(skinIndex);
            }
            if (PlayerPrefs.HasKey("S_Skin_Clover_On_03"))
            {
                int skinIndex = PlayerPrefs.GetInt("S_Skin_Clover_On_03");
                this.IconSkin.GetComponent<SetSkinPrefab>().SetSkinPrefabOn(skinIndex);
            }
            PlayerPrefs.SetInt("CurrentSpiritIndex", 2);
            CurrentPosition cp = JsonConvert.DeserializeObject<CurrentPosition>(PlayerPrefs.GetString("CP_Clover"));
            PlayerPrefs.SetString("NextScenesName", cp.scene);
            SceneManager.LoadScene("Spirits_Assets/Scenes/Common/TransitionScene");
        });
    }
}
