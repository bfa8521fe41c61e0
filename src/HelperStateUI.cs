using System.Collections.Generic;

/// <summary>
/// сделано для того, чтобы не было лишней зависимости в скриптах
/// например, для HUDController и MenuController
/// </summary>
public static class HelperStateUI
{ 
    /// <summary>
    /// Shared static state; every key starts false.
    /// </summary>
    public static Dictionary<string, bool> valuesForMenu = new Dictionary<string, bool>()
    {
        { "maps", false },
        { "main", false }
    };

    public static void Reset(Dictionary<string, bool> values)
    {
        // Keys are copied first because writing values while enumerating Keys can invalidate the
        // enumerator. Only values change, never the keys.
        List<string> copy = new List<string>();
        foreach (string s in values.Keys)
        {
            copy.Add(s);
        }

        foreach (string s in copy)
        {
            values[s] = false;
        }
    }
}
