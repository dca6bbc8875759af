using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh game, booted through the player with no saved progress, English locale.</summary>
class Session
{
    readonly StringWriter m_output = new StringWriter();
    public readonly Player player;

    public Session(string lang = "C", Action<PlayerPrefsMgr> saved = null, bool nextRun = false)
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        if (!nextRun) PlayerPrefs.DeleteAll();
        saved?.Invoke(new PlayerPrefsMgr());
        Engine.Log = TextWriter.Null;
        player = new Player(m_output);
    }

    /// <summary>Runs the commands and gives what they printed.</summary>
    public string Run(params string[] commands)
    {
        int start = Printed.Length;
        foreach (string command in commands) player.Run(command);
        return Printed.Substring(start);
    }

    /// <summary>All that the game printed since it booted.</summary>
    public string Printed { get { return m_output.ToString(); } }

    /// <summary>The screen as "show" prints it.</summary>
    public string Screen() { return Run("show"); }

    public static Session AtMainMenu(string lang = "C", Action<PlayerPrefsMgr> saved = null)
    {
        var session = new Session(lang, saved);
        session.Run("wait 3");
        return session;
    }

    /// <summary>Opens a level from Level Select, as a player does, with the tutorial seen and the level unlocked.</summary>
    public static Session InLevel(int world, int level, Action<PlayerPrefsMgr> saved = null)
    {
        var session = AtMainMenu(saved: prefs =>
        {
            prefs.isTutorialDone = true;
            prefs.SetLevelIsLocked(1, world, level, false);
            saved?.Invoke(prefs);
        });
        session.Run("click Play Button");
        for (int page = 1; page < world; page++) session.Run("click Next Page Button");
        session.Run("click Level Button " + world + "-" + level, "wait 1");
        return session;
    }

    /// <summary>The drag through a level's dots that solves it (tests/solutions.txt).</summary>
    public static string Solution(int world, int level)
    {
        string line = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "solutions.txt")).First(l => l.StartsWith(world + "-" + level + ":"));
        return "drag " + string.Join(" > ", line.Split(':')[1].Split('>').Select(dot => "Node " + dot.Trim()));
    }

    public static Puzzle Puzzle { get { return Engine.SceneObjects.Select(o => o.GetComponent<Puzzle>()).First(p => p != null); } }

    public static string Text(int index) { return Game.GetLocalizationManager().GetString(index); }
}
