using System;
using System.Collections.Generic;

/// <summary>
/// A saved spirit: its nickname, its type (0 Feather, 1 Snow, 2 Clover), the ids of the maps it has
/// visited and its experience. Stored as JSON under S_Info_Feather, S_Info_Snow and S_Info_Clover.
/// </summary>
[Serializable]
public class SpiritInfo
{
    public string SpiritName;
    public int SpiritType;
    public List<int> SpiritMaps;
    public int SpiritExp;

    public SpiritInfo(string SpiritName, int SpiritType, List<int> SpiritMaps, int SpiritExp)
    {
        this.SpiritName = SpiritName;
        this.SpiritType = SpiritType;
        this.SpiritMaps = SpiritMaps;
        this.SpiritExp = SpiritExp;
    }
}
