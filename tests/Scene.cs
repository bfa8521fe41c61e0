using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world with its own saves file, as a fresh run of the game.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        Host.Reset();
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".txt");
        Statics.Reset();
    }

    public void Dispose()
    {
        Host.Reset();
        if (File.Exists(PlayerPrefs.path)) File.Delete(PlayerPrefs.path);
    }

    /// <summary>A program start: what was saved is read back from the file.</summary>
    protected static void Restart()
    {
        Host.Reset();
        Statics.Reset();
    }
}
