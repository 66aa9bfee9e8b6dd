using UnityEngine;

public class Cure01Windmill : MonoBehaviour
{
    public int speed = 60;

    // Update is called once per frame
    void Update()
    {
        // Spins about -Z at speed degrees per second, independent of frame rate.
        transform.Rotate(Vector3.back * Time.deltaTime * speed);
    }
}
