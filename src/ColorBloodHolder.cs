using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The blood colour sets that PanelChangeColorBlood offers.
/// </summary>
[CreateAssetMenu(menuName = "Stickman Reaper/Color Blood", fileName = "Color Blood")]
public class ColorBloodHolder : ScriptableObject
{
    [System.Serializable]
    public class ColorSet
    {
        public Color[] colors;
    }

    public List<ColorSet> colorSets = new List<ColorSet>();
}
