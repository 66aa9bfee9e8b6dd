using UnityEngine;

/// <summary>
/// The main camera's controller. It looks along a yaw set by SetTargetX and, each time the player
/// calls CameraSet after moving, follows the target from distance behind it.
/// </summary>
public class CameraControllerSpi : MonoBehaviour
{
    public Transform target;
    public float distance = 4f;

    private float targetX;

    /// <summary>
    /// Sets the camera's yaw in degrees; the players walk relative to it.
    /// </summary>
    public void SetTargetX(float x)
    {
        targetX = x;
        transform.rotation = Quaternion.Euler(0, targetX, 0);
    }

    public void CameraSet()
    {
        transform.rotation = Quaternion.Euler(0, targetX, 0);
        transform.position = target.position - transform.forward * distance;
    }
}
