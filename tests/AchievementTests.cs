using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementTests
{
    const string HALL = "game hall achievement com.teldetra.games.crayonpuzzles_";

    [Fact]
    public void SpeedAchievementsUnlockOnceWithTheirPopUpAndSubmission()
    {
        var game = Session.InLevel(1, 1);
        string solved = game.Run(Session.Solution(1, 1), "wait 1", "show");
        Assert.Contains(HALL + "1 (Quick eye, 1)", solved);
        Assert.Contains(HALL + "2 (Quick mind, 2)", solved);
        Assert.Contains(HALL + "3 (Quick hand, 3)", solved);
        Assert.Contains("Achievement Text \"" + Session.Text(12) + "\"", solved);
        Assert.Contains("Achievement Icon [quickEye]", solved);
        Assert.Contains("Achievement Text \"" + Session.Text(13) + "\"", game.Run("wait 4", "show"));
        var prefs = new PlayerPrefsMgr();
        Assert.False(prefs.GetAchievementIsLocked(1) || prefs.GetAchievementIsLocked(2) || prefs.GetAchievementIsLocked(3));

        string again = game.Run("click Next Level Button", Session.Solution(1, 2));
        Assert.DoesNotContain(HALL, again);
    }

    [Fact]
    public void SolverAchievementsFollowTheUnlockedWorlds()
    {
        string second = Session.InLevel(2, 1).Printed;
        Assert.Contains(HALL + "4 (junior solver, 4)", second);
        Assert.DoesNotContain(HALL + "5", second);
        string fourth = Session.InLevel(1, 1, prefs =>
        {
            prefs.SetLevelIsLocked(1, 2, 1, false);
            prefs.SetLevelIsLocked(1, 3, 1, false);
            prefs.SetLevelIsLocked(1, 4, 1, false);
        }).Printed;
        Assert.Equal(new[] { "4", "5", "6" }, new PlayerPrefsMgr().GetAllAchievementsIsLocked()
            .Select((locked, id) => (locked, id)).Where(a => a.id > 0 && !a.locked).Select(a => a.id.ToString()));
        Assert.Contains(HALL + "6 (expert solver, 6)", fourth);
    }

    [Fact]
    public void TryAchievementsCountTheLinesStartedOnOnePuzzle()
    {
        var game = Session.InLevel(1, 1, prefs => prefs.GameplayMode = GameMgr.GameplayMode.LINE_RESETS);
        string tries = game.Run(Enumerable.Repeat("drag Node A > Node B", 10).ToArray());
        Assert.Contains(HALL + "7 (humble, 7)", tries);
        Assert.DoesNotContain(HALL + "8", tries);
        Assert.Contains(HALL + "8 (motivated, 8)", game.Run(Enumerable.Repeat("drag Node A > Node B", 10).ToArray()));
        Assert.Contains(HALL + "9 (determined, 9)", game.Run(Enumerable.Repeat("drag Node A > Node B", 10).ToArray()));
    }

    [Fact]
    public void ReplayAchievementsCountLevelsPlayedThroughOftenEnough()
    {
        string reviewer = Session.InLevel(1, 1, prefs =>
        {
            for (int level = 1; level <= 3; level++) prefs.SetLevelPlaythrough(1, 3, level, 5);
        }).Printed;
        Assert.Contains(HALL + "10 (reviewer, 10)", reviewer);
        Assert.DoesNotContain(HALL + "11", reviewer);
        string doctoral = Session.InLevel(1, 1, prefs =>
        {
            for (int level = 11; level <= 20; level++) prefs.SetLevelPlaythrough(1, 1, level, 20);
        }).Printed;
        Assert.Contains(HALL + "11 (masteral, 11)", doctoral);
        Assert.Contains(HALL + "12 (doctoral, 12)", doctoral);
    }

    [Fact]
    public void AchievementPagesShowWhatIsUnlockedAndSwitchPages()
    {
        var game = Session.AtMainMenu(saved: prefs => { prefs.SetAchievementIsLocked(1, false); prefs.SetAchievementIsLocked(6, false); });
        string first = game.Run("click Achievements Button", "show");
        Assert.Contains("Achievement Icon 1 [quickEye]", first);
        Assert.Contains("Achievement Icon 2 [lock]", first);
        Assert.Contains("Achievement Description 1 \"" + Session.Text(25) + "\"", first);
        string second = game.Run("click Next Achievement Page Button", "show");
        Assert.Contains("Achievement Icon 2 [expertSolver]", second);
        Assert.Contains("Achievement Title 2 \"" + Session.Text(17) + "\"", second);
        Assert.DoesNotContain(Session.Text(12), second);
        Assert.Contains(Session.Text(24), game.Run("click Next Achievement Page Button", "click Next Achievement Page Button", "show"));
        Assert.Contains(Session.Text(12), game.Run("click Previous Achievement Page Button", "click Previous Achievement Page Button", "show"));
    }

    [Fact]
    public void TheOlderAchievementScreenListsRowsScrollsAndExits()
    {
        var game = Session.AtMainMenu();
        AchievementManager.ACH_MANAGER.UnlockAchievement(0, true);
        string rows = game.Run("load Achievement Screen", "show");
        Assert.Contains("Icon[0] [unlock]", rows);
        Assert.Contains("Icon[1] [lock]", rows);
        Assert.Contains("Title[0] \"" + Session.Text(12) + "\"", rows);
        Assert.Contains("Description[0] \"" + Session.Text(25) + "\"", rows);
        Assert.DoesNotContain("Title[9]", rows);
        Assert.Contains("Title[9]", game.Run("drag 160,10 > 160,470", "drag 160,10 > 160,470", "show"));
        Assert.StartsWith("Main Menu\n", game.Run("click ACH_Exit", "show"));
        Assert.Contains("Button Click", Engine.PlayedClips);
    }

    [Fact]
    public void AchievementsAreAddedToTheAndroidActivity()
    {
        new Session().Run("wait 0.1");
        string added = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<string>("getAchievements");
        string[] lines = added.Split('\n');
        Assert.Equal(12, lines.Length);
        Assert.Equal("0|" + Session.Text(12) + "|locked", lines[0]);
        Assert.Equal("9|" + Session.Text(22) + "|locked", lines[9]);
    }
}
