/*
 * Sets a 120 frame-rate target and keeps this object alive across scene loads.
 */
using UnityEngine;

public class SpiritAllGlobal : MonoBehaviour
{
    private void Start() {
        Application.targetFrameRate = 120;
        DontDestroyOnLoad(gameObject);
    }
}
