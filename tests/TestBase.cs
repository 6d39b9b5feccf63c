using System;
using System.IO;
using UnityEngine;

/// Base of every test: a fresh engine and a fresh PlayerPrefs file.
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.filePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        PlayerPrefs.DeleteAll();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
    }
}
