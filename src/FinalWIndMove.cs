/*
 * Moves this object toward dir's current position at speed units per second each frame. It
 * destroys itself when it touches a DefenseCover-tagged collider.
 */
using UnityEngine;

public class FinalWIndMove : MonoBehaviour
{
    public GameObject dir;
    public float speed;
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, dir.transform.position, Time.deltaTime * speed);

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DefenseCover"))
        {
            Destroy(this.gameObject);
        }
    }
}
