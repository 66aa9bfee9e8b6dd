/*
 * A wind trigger toward the house. On player entry it hides the island and house rails, turns on
 * HouseColl, flies the player along flyDirection at flySpeed and deactivates itself.
 */
using UnityEngine;

public class Wind2HouseColl : MonoBehaviour
{
    public GameObject HouseColl;
    public GameObject Rails_Island;
    public GameObject Rails_House;
    public Vector3 flyDirection;
    public float flySpeed;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Rails_Island.SetActive(false);
            Rails_House.SetActive(false);
            HouseColl.SetActive(true);
            other.gameObject.GetComponent<SPlayer>().FlyToVector3(100f, flyDirection,flySpeed);
            gameObject.SetActive(false);
        }
    }
}
