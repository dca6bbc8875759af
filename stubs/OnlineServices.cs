// Stand-in for the game's online services (score server, ads, game hall): a leaderboard kept in memory; ads do nothing; the game hall prints what it is given.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class NetworkManager
{
    static NetworkManager s_instance;
    readonly List<(string name, string score)> m_leaderboard = new List<(string, string)>();
    readonly AdManager m_adManager = new AdManager();
    char m_status = '0';
    int m_id;

    /// <summary>The leaderboard as RequestLeaderboards last gave it: "|rank|name|score|rank|name|score…", best first.</summary>
    public string leaderboardString = string.Empty;

    public static NetworkManager GetInstance()
    {
        if (s_instance == null) s_instance = new NetworkManager();
        return s_instance;
    }

    public void SetId(int id) { m_id = id; }
    public void Login(string account) { m_status = '2'; }
    public void Logout() { m_status = '1'; }

    public string GetStatus(bool verbose)
    {
        return m_status + (m_status == '2' ? " LOGGEDIN" : m_status == '1' ? " INITIALIZED" : " UNINITIALIZED");
    }

    public void AddToLeaderboard(string name, string score) { m_leaderboard.Add((name, score)); }

    public void RequestLeaderboards()
    {
        leaderboardString = string.Concat(m_leaderboard
            .OrderByDescending(e => int.Parse(e.score, CultureInfo.InvariantCulture))
            .Select((e, i) => "|" + (i + 1) + "|" + e.name + "|" + e.score));
    }

    public AdManager GetAdManager() { return m_adManager; }
}

/// <summary>Ads are not shown here.</summary>
public class AdManager
{
    public void DisplayAds() { }
    public void ChangeAdsPos(int position) { }
}

public class GameHall
{
    static GameHall s_instance;

    public static GameHall GetInstance()
    {
        if (s_instance == null) s_instance = new GameHall();
        return s_instance;
    }

    public static void setDebugLevel(int level) { Engine.Out.WriteLine("game hall debug level " + level); }
    public static void setGameId(int id) { Engine.Out.WriteLine("game hall game id " + id); }

    public void submitAchievement(string id, string[] data)
    {
        Engine.Out.WriteLine("game hall achievement " + id + " (" + string.Join(", ", data) + ")");
    }

    public void submitScore(string score, string[] data)
    {
        Engine.Out.WriteLine("game hall score " + score + " (" + string.Join(", ", data) + ")");
    }

    public void showHall() { Engine.Out.WriteLine("game hall shown"); }
}
