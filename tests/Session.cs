using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh game, booted through the player with no saved progress, English locale.</summary>
class Session
{
    readonly StringWriter m_output = new StringWriter();
    public readonly Player player;

    public Session(string lang = "C", Action<PlayerPrefsMgr> saved = null)
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        PlayerPrefs.DeleteAll();
        saved?.Invoke(new PlayerPrefsMgr());
        Engine.Log = TextWriter.Null;
        player = new Player(m_output);
    }

    /// <summary>Runs the commands and gives what they printed.</summary>
    public string Run(params string[] commands)
    {
        m_output.GetStringBuilder().Clear();
        foreach (string command in commands) player.Run(command);
        return m_output.ToString();
    }

    /// <summary>The screen as "show" prints it.</summary>
    public string Screen() { return Run("show"); }

    public static Session AtMainMenu(string lang = "C", Action<PlayerPrefsMgr> saved = null)
    {
        var session = new Session(lang, saved);
        session.Run("wait 3");
        return session;
    }
}
