using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The blood colour sets that PanelChangeColorBlood offers.
/// </summary>
public class ColorBloodHolder : ScriptableObject
{
    [System.Serializable]
    public class ColorSet
    {
        public Color[] colors;
    }

    public List<ColorSet> colorSets = new List<ColorSet>();
}
