/*
 * Shows the current spirit's model and advances its experience. SetSpiritMain removes every child
 * of PlayerContainer tagged SpiritPrefab and instantiates one of four models for the spirit type,
 * chosen by experience bands of 100. SpiritUpgrade reads the spirit's JSON info from PlayerPrefs.
 * When the gain crosses 100, 200 or 300 it calls SetSpiritMain with the new total, then adds the
 * experience and saves the info.
 */
using UnityEngine;
using Newtonsoft.Json;
public class SetPlayerPrefab : MonoBehaviour
{
    public GameObject Feather01;
    public GameObject Feather02;
    public GameObject Feather03;
    public GameObject Feather04;
    public GameObject Snow01;
    public GameObject Snow02;
    public GameObject Snow03;
    public GameObject Snow04;
    public GameObject Clover01;
    public GameObject Clover02;
    public GameObject Clover03;
    public GameObject Clover04;
    public GameObject PlayerContainer;
    
    /// <summary>
    /// Bands: below 100 gives model 01, 100 to 199 gives 02, 200 to 299 gives 03, 300 and above
    /// gives 04. Types 0, 1 and 2 pick the Feather, Snow and Clover sets.
    /// </summary>
    public void SetSpiritMain(int type , int exp)
    {
        //销毁之前的prefab
        foreach(Transform child in PlayerContainer.transform)
        {
            if(child.CompareTag("SpiritPrefab"))
            {
                // Destroy is deferred to the end of the frame, so the old model is still a child
                // while the new one is added.
                GameObject.Destroy(child.gameObject);
            }
        }

        GameObject theMainGameObject = null;

        if(type == 0)
        {
            if(exp < 100)
            {
                //羽毛01
                theMainGameObject =  GameObject.Instantiate(Feather01);
            }else if(exp >= 100 && exp < 200)
            {
                //羽毛02
                theMainGameObject =  GameObject.Instantiate(Feather02);
            }else if(exp >= 200 && exp < 300)
            {
                //羽毛03
                theMainGameObject =  GameObject.Instantiate(Feather03);
            }else if(exp >= 300)
            {
                //羽毛04
                theMainGameObject =  GameObject.Instantiate(Feather04);
            }
        }else if(type == 1)
        {
           if(exp < 100)
            {
                //雪01
                theMainGameObject =  GameObject.Instantiate(Snow01);
            }else if(exp >= 100 && exp < 200)
            {
                //雪02
                theMainGameObject =  GameObject.Instantiate(Snow02);
            }else if(exp >= 200 && exp < 300)
            {
                //雪03
                theMainGameObject =  GameObject.Instantiate(Snow03);
            }else if(exp >= 300)
            {
                //雪04
                theMainGameObject = GameObject.Instantiate(Snow04);
            } 
        }else if(type == 2)
        {
             if(exp < 100)
            {
                //三叶01
                theMainGameObject =  GameObject.Instantiate(Clover01);
            }else if(exp >= 100 && exp < 200)
            {
                //三叶02
                theMainGameObject =  GameObject.Instantiate(Clover02);
            }else if(exp >= 200 && exp < 300)
            {
                //三叶03
                theMainGameObject =  GameObject.Instantiate(Clover03);
            }else if(exp >= 300)
            {
                //三叶04
                theMainGameObject =  GameObject.Instantiate(Clover04);
            }
        }

        // With worldPositionStays false, the new model keeps its prefab local transform relative
        // to the container.
        theMainGameObject .transform.SetParent(PlayerContainer.transform,false);
        
        // Placing it first keeps it ahead of the container's other children, such as skin objects.
        theMainGameObject.transform.SetAsFirstSibling();
        
    }
    //精灵进阶
    public void SpiritUpgrade(int getExp)
    {
        //获取当前精灵
        int curS = PlayerPrefs.GetInt("CurrentSpiritIndex");
        string SInfoStirng = "";
        if(curS == 0)
        {
            //羽毛
            SInfoStirng = "S_Info_Feather";
        }else if(curS == 1)
        {
            //雪
            SInfoStirng = "S_Info_Snow";
        }else if(curS == 2)
        {
            //三叶
            SInfoStirng = "S_Info_Clover";
        }
        
        // SpiritType from the saved info, not CurrentSpiritIndex, decides the model set.
        SpiritInfo theSpiri = JsonConvert.DeserializeObject<SpiritInfo>(PlayerPrefs.GetString(SInfoStirng));
        int theExp = theSpiri.SpiritExp;
        // Only the first boundary crossed is tested, but the new total picks the model. Example:
        // 90 plus 250 crosses 100, and SetSpiritMain gets 340, which selects model 04. A gain from
        // 150 to 155 crosses nothing, so the model stays.
        if(theExp < 100 &&( theExp + getExp ) >= 100)
        {
            SetSpiritMain(theSpiri.SpiritType,theExp + getExp);
        }else if(theExp < 200 &&( theExp + getExp) >= 200)
        {
            SetSpiritMain(theSpiri.SpiritType,theExp + getExp);
        }else if(theExp < 300 &&( theExp + getExp ) >= 300)
        {
            SetSpiritMain(theSpiri.SpiritType,theExp + getExp);
        }else if(theExp < 400)
        {
            
        }

        // Experience is added and saved whether or not the model changed.
        theSpiri.SpiritExp += getExp;
        PlayerPrefs.SetString(SInfoStirng,JsonConvert.SerializeObject(theSpiri));
    }
}
