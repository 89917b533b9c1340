using System;
using System.IO;
using Host;

// Each test gets its own PlayerPrefs file and a freshly booted game (Menu loaded).
public abstract class TestBase : IDisposable
{
    protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

    protected TestBase()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
        GameHost.Boot();
    }

    public virtual void Dispose()
    {
        File.Delete(prefsPath);
    }
}
