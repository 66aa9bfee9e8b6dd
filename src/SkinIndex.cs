/*
 * Carries the index that SetSkinPrefabOff compares when removing skin objects.
 */
using UnityEngine;

public class SkinIndex : MonoBehaviour
{
    public int TheSkinIndex;

}
