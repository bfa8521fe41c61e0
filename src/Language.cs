using System;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Puts a label in the player's language from the Resources table "Language": a tab-separated header of
/// languages, then a row per text, the English one first. A text with no row stays as it is.
/// </summary>
public static class Language
{
    static string[][] table;

    public static void SetLanguage(TextMeshProUGUI text)
    {
        if (table == null)
            table = Resources.Load("Language").ToString().Split('\n').Select(l => l.TrimEnd('\r'))
                .Where(l => l.Length > 0).Select(l => l.Split('\t')).ToArray();

        int column = Array.IndexOf(table[0], Application.systemLanguage.ToString());
        foreach (string[] row in table.Skip(1))
        {
            if (row[0] == text.text && column > 0 && column < row.Length)
                text.text = row[column];
        }
    }
}
