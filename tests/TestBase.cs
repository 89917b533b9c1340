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

    // What the game logs to standard error while the action runs.
    protected static string ErrorLog(Action action)
    {
        TextWriter stderr = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetError(stderr);
        }
        return log.ToString();
    }

    public virtual void Dispose()
    {
        File.Delete(prefsPath);
    }
}
