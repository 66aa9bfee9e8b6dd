/*
 * Shows the current spirit's details when its button is clicked. The info key is chosen from
 * CurrentSpiritIndex and its JSON is deserialized into SpiritInfo. The name, a type label, the
 * number of maps and the experience then fill the text fields before the panel opens. A second
 * pair of buttons opens and closes the experience detail panel on its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Newtonsoft.Json;

public class IconSpirit : MonoBehaviour
{
    public Button Button_Spirit;
    public Button Button_Spirit_Close;
    public GameObject Panel_Spirit;

    public Button Button_Exp_Detail;
    public Button Button_Exp_Detail_Close;
    public GameObject Panel_Exp_Detail;


    public Text SpiritName;
    public Text SpiritType;
    public Text SpiritMapCount;
    public Text SpiritExp;
    // Start is called before the first frame update
    void Start()
    {
        Button_Spirit.onClick.AddListener(() =>
        {
            string SpiritKey = "";
            int SpiritIndex = PlayerPrefs.GetInt("CurrentSpiritIndex");
            if (SpiritIndex == 0)
            {
                SpiritKey = "S_Info_Feather";
            }
            else if (SpiritIndex == 1)
            {
                SpiritKey = "S_Info_Snow";
            }
            else if (SpiritIndex == 2)
            {
                SpiritKey = "S_Info_Clover";
            }
            // The stored string is read again on every click, so values saved elsewhere show up
            // the next time the panel opens.
            SpiritInfo spirit = JsonConvert.DeserializeObject<SpiritInfo>(PlayerPrefs.GetString(SpiritKey));
            SpiritName.text = spirit.SpiritName;
            // Type values outside 0 to 2 leave whatever label the field showed before.
            if (spirit.SpiritType == 0)
            {
                SpiritType.text = "幻羽精灵";
            }
            else if (spirit.SpiritType == 1)
            {
                SpiritType.text = "冰雪精灵";
            }
            else if (spirit.SpiritType == 2)
            {
                SpiritType.text = "生命精灵";
            }

            // Only the count of SpiritMaps is shown, not their contents.
            SpiritMapCount.text = spirit.SpiritMaps.Count + "";
            SpiritExp.text = spirit.SpiritExp + "";

            Panel_Spirit.SetActive(true);
        });

        Button_Spirit_Close.onClick.AddListener(() =>
        {
            Panel_Spirit.SetActive(false);
        });

        Button_Exp_Detail.onClick.AddListener(() =>
        {
            Panel_Exp_Detail.SetActive(true);
        });

        Button_Exp_Detail_Close.onClick.AddListener(() =>
        {
            Panel_Exp_Detail.SetActive(false);
        });
    }
}
