/*
 * Places the player at the active slot's saved current position when a scene starts, then keeps
 * that position saved while the scene runs. The CP key is chosen from CurrentSpiritIndex and read
 * back into the Player-tagged object's position and Y rotation. It is then rewritten periodically
 * with this scene's inspector-set name.
 */
using UnityEngine;
using Newtonsoft.Json;
public class SceneStart : MonoBehaviour
{
    public string scene;
    private GameObject thePlayer;
    /// <summary>
    /// Save timer. It starts at 5 and counts up to 10, so the first save comes after about 5
    /// seconds. Each save resets it to 1, giving about 9 seconds between later saves.
    /// </summary>
    private float savePositionCD = 5;
    private string CurrentPositionString = "";
    void Start()
    {
        int index = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (index == 0)
        {
            CurrentPositionString = "CP_Feather";
        }
        else if (index == 1)
        {
            CurrentPositionString = "CP_Snow";
        }
        else if (index == 2)
        {
            CurrentPositionString = "CP_Clover";
        }
        UltimateJoystick.GetUltimateJoystick("SpiritMove").UpdatePositioning();
        thePlayer = GameObject.FindWithTag("Player");
        //initializing player here...
        //for the new scene...
        CurrentPosition cp = JsonConvert.DeserializeObject<CurrentPosition>(PlayerPrefs.GetString(CurrentPositionString));
        thePlayer.transform.position = new Vector3(cp.poX, cp.poY, cp.poZ);
        thePlayer.transform.rotation = Quaternion.Euler(0, cp.roY, 0);
    }

    void Update()
    {
        if (savePositionCD < 10f)
        {
            savePositionCD += Time.deltaTime;
        }
        else
        {
            savePositionCD = 1f;
            // The camera value is saved as 0, unlike the values DeliveryPointer and
            // MainMapDelivery write.
            string theJson = JsonConvert.SerializeObject(new CurrentPosition(
                                                                            this.scene,
                                                                            this.thePlayer.transform.position.x,
                                                                            this.thePlayer.transform.position.y,
                                                                            this.thePlayer.transform.position.z,
                                                                            this.thePlayer.transform.eulerAngles.y,
                                                                            0f
                                                                            ));
            PlayerPrefs.SetString(CurrentPositionString, theJson);
        }
    }
}
