/*
 * Restores the game's static fields to their values at start. On its first call, Reset runs every
 * class constructor in the game assembly and records each non-constant static field. Every call
 * then writes the recorded values back and clears the recorded analytics events and shown ads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// Puts the game's static fields back to their values at start, as a new run of the program would,
/// and empties what the analytics and ad stand-ins recorded.
/// </summary>
public static class Statics
{
    static List<(FieldInfo field, object value)> initial;

    public static void Reset()
    {
        if (initial == null)
        {
            initial = new List<(FieldInfo, object)>();
            // Generic type definitions are skipped because their static fields cannot be read
            // without type arguments.
            foreach (var type in typeof(Enemy).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.Name.Contains("<")) initial.Add((f, Copy(f.GetValue(null))));
            }
        }
        foreach (var (f, value) in initial)
        {
            // A readonly field cannot be reassigned, so a list or dictionary in one is cleared and
            // refilled in place; a readonly field of any other type is left alone.
            if (f.IsInitOnly)
            {
                if (f.GetValue(null) is IList list) { list.Clear(); foreach (var v in (IList)value) list.Add(v); }
                else if (f.GetValue(null) is IDictionary dict) { dict.Clear(); foreach (DictionaryEntry e in (IDictionary)value) dict[e.Key] = e.Value; }
            }
            else f.SetValue(null, Copy(value));
        }
        GameAnalyticsSDK.Wrapper.GA_Wrapper.events.Clear();
        UnityEngine.Advertisements.Advertisement.shown.Clear();
    }

    /// <summary>
    /// Lists and dictionaries are copied through a constructor taking the original, so later
    /// changes to a live field do not alter the recorded value.
    /// </summary>
    static object Copy(object value) => value is IList || value is IDictionary ? Activator.CreateInstance(value.GetType(), value) : value;
}
