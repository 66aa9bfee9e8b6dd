/*
 * Rocks the object about its local x axis between roughly -1.5 and +1.5 degrees by flipping the
 * rotation speed at each end.
 */
using UnityEngine;

public class CureMap06Flower : MonoBehaviour
{
    public float speed = 1.5f;
    public float speed1 = 1.5f;
    public float speed2 = -1.5f;

    void Update()
    {
        transform.Rotate(Vector3.right * speed * Time.deltaTime);

        if (transform.localEulerAngles.x >= 1.5 && transform.localEulerAngles.x <= 170)
        {
            speed = speed2;
        }

        // Below zero the angle reads near 360, so at 358.5 it turns forward again.
        if (transform.localEulerAngles.x >= 180 && transform.localEulerAngles.x <= 358.5)
        {
            speed = speed1;
        }
    }
}
