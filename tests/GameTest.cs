using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the engine with the example's scenes and empty PlayerPrefs, and records the log.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter stdout = Console.Out;
    readonly StringWriter log = new StringWriter();
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        Console.SetOut(log);
        Host.Boot(prefs, true);
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        File.Delete(prefs);
    }

    protected string Log => log.ToString();
    protected static string Scene => Application.loadedLevelName;

    protected void Do(params string[] lines)
    {
        foreach (string line in lines)
            Host.Do(line);
    }

    protected void ClearLog()
    {
        log.GetStringBuilder().Clear();
    }

    protected int Count(string line)
    {
        return Regex.Matches(Log, Regex.Escape(line)).Count;
    }

    /// <summary>Ends the run as the program does and starts a new one on the same PlayerPrefs.</summary>
    protected void Restart()
    {
        PlayerPrefs.Save();
        Host.Boot(prefs, false);
    }

    protected static GameObject Find(string name)
    {
        return Host.Find(name);
    }

    protected static bool Active(string name)
    {
        return Find(name).activeInHierarchy;
    }

    protected static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }
}
