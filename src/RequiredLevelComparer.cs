/*
 * Orders items by ascending requiredLevel, treating equal levels as equal, for sorting.
 */
using System.Collections.Generic;

public class RequiredLevelComparer : IComparer<Item>
{
    public int Compare(Item o1, Item o2)
    {
        if (o1.requiredLevel > o2.requiredLevel) return 1;
        if (o1.requiredLevel < o2.requiredLevel) return -1;
        return 0;
    }
}
