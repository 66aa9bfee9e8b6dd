// Stand-in for the UltimateStatusBar asset-store package: keeps the bar's fill fraction.
using UnityEngine;

public class UltimateStatusBar : MonoBehaviour
{
    public float fillAmount { get; private set; }

    public void UpdateStatus(float currentValue, float maxValue) => fillAmount = maxValue > 0 ? currentValue / maxValue : 0f;
}
