/*
 * Runs a fireplace spot. While the player is inside the trigger, a button lets them light the
 * fire, which starts the particles and sound and turns on the wind object and its collider. A
 * second button hides the house rails, finds the Player-tagged object, flies it along flyDirection
 * at flySpeed and turns on Island_Coll. FireIng remembers whether the fire is lit, and the trigger
 * handlers use it to choose between offering the button again and resuming the fire sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FIrePlaceColl : MonoBehaviour
{
    public Button MakeFireBtn;
    public Button FlyBack_Btn;
    bool FireIng;
    public GameObject FirePlaceSound;
    public GameObject FirePlaceParticle;

    public GameObject Wind_Go;
    public GameObject Wind_Coll;
  
    public GameObject rails_House;

    public GameObject Island_Coll;
    public Vector3 flyDirection;
    public float flySpeed;

    void Start()
    {
        FireIng = false;
        // FireIng is never cleared once set, so any later entry only replays the sound and never
        // shows the button again.
        MakeFireBtn.onClick.AddListener(() => {
            FireIng = true;
            MakeFireBtn.gameObject.SetActive(false);
            FirePlaceParticle.SetActive(true);
            FirePlaceSound.GetComponent<AudioSource>().Play();
           
            Wind_Go.SetActive(true);
            Wind_Coll.SetActive(true);
           
        });
        FlyBack_Btn.onClick.AddListener(()=> {
            rails_House.SetActive(false);
            FlyBack_Btn.gameObject.SetActive(false);
            // The player is looked up by tag at click time, not cached.
            GameObject.FindWithTag("Player").GetComponent<SPlayer>().FlyToVector3(100f,flyDirection,flySpeed);

            Island_Coll.SetActive(true);

        });
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {

            if (!FireIng)
            {
                MakeFireBtn.gameObject.SetActive(true);
                FirePlaceSound.GetComponent<AudioSource>().Stop();
            }
            else
            {
                MakeFireBtn.gameObject.SetActive(false);
                FirePlaceSound.GetComponent<AudioSource>().Play();
            }
        }
      
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            
            MakeFireBtn.gameObject.SetActive(false);
            FirePlaceSound.GetComponent<AudioSource>().Stop();
        }
    }
  
}
