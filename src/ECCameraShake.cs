/*
 * Jitters a camera's local position around the spot recorded in OnEnable, driven by two static
 * values that any script can set. Each frame, duration and amount both shrink by elapsed time
 * times decreaseFactor.
 */
using UnityEngine;

public class ECCameraShake : MonoBehaviour
{
    public Transform camTransform;

    // How long the object should shake for.
    public static float shakeDuration = 0f;
 
    // Amplitude of the shake. A larger value shakes the camera harder.
    public static float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()
    {
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        // Amount decays even when no shake runs, and reaching zero clears the duration too: amount
        // 0.1 with factor 1 is used up after about 0.1 s, which ends the shake whatever duration
        // is left.
        if(shakeAmount > 0)
        {
            shakeAmount -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shakeAmount = 0;
            shakeDuration = 0;
            camTransform.localPosition = originalPos;
        }
    }

}
