using UnityEngine;

/// <summary>
/// Spins around local Z at AngularSpeed degrees per second, independent of frame rate.
/// </summary>
public class DAX_Rotator : MonoBehaviour
{
    // Object rotator

    public float AngularSpeed = 360f;

    void Awake()
    {}

    // Update is called once per frame
    void Update()
    {
        // Move GO
        gameObject.transform.Rotate(0f, 0f, AngularSpeed * Time.deltaTime, Space.Self);
    }
}
