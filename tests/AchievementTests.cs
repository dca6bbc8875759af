/*
 * Drives whole game sessions with scripted commands and checks achievements. It covers the game
 * hall submissions printed when speed, solver, try and replay achievements unlock, the pop-up text
 * and icon, the locked flags saved in PlayerPrefsMgr, the paged and the older achievement screens,
 * and the list handed to the Android activity. Each test builds its own Session, sometimes seeding
 * saved preferences through a callback. It then reads either the text that Run returns or a fresh
 * PlayerPrefsMgr.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementTests
{
    /// <summary>What the game hall prints for an achievement: its id (the game's package name, "_", the number) and data.</summary>
    static string Submitted(int id, string name) { return "_" + id + " (" + name + ", " + id + ")"; }

    [Fact]
    public void SpeedAchievementsUnlockOnceWithTheirPopUpAndSubmission()
    {
        var game = Session.InLevel(1, 1);
        // One solve followed by a one-second wait must submit all three speed achievements and
        // show the first pop-up with its icon.
        string solved = game.Run(Session.Solution(1, 1), "wait 1", "show");
        Assert.Contains(Submitted(1, "Quick eye"), solved);
        Assert.Contains(Submitted(2, "Quick mind"), solved);
        Assert.Contains(Submitted(3, "Quick hand"), solved);
        Assert.Contains("Achievement Text \"" + Session.Text(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_1) + "\"", solved);
        Assert.Contains("Achievement Icon [quickEye]", solved);
        // The second pop-up's title is checked in a dump taken after four more seconds of waiting.
        Assert.Contains("Achievement Text \"" + Session.Text(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_2) + "\"", game.Run("wait 4", "show"));
        var prefs = new PlayerPrefsMgr();
        // A fresh PlayerPrefsMgr reads the saved state, so this checks that the unlocks were
        // stored and not only shown.
        Assert.False(prefs.GetAchievementIsLocked(1) || prefs.GetAchievementIsLocked(2) || prefs.GetAchievementIsLocked(3));

        // Solving the next level with the speed achievements already unlocked must submit nothing
        // more to the game hall.
        string again = game.Run("click Next Level Button", Session.Solution(1, 2));
        Assert.DoesNotContain("game hall achievement", again);
    }

    [Fact]
    public void SolverAchievementsFollowTheUnlockedWorlds()
    {
        // Merely opening the level that Session.InLevel(2, 1) leads to earns achievement 4 but not
        // 5.
        string second = Session.InLevel(2, 1).Printed;
        Assert.Contains(Submitted(4, "junior solver"), second);
        Assert.DoesNotContain("_5 (", second);
        // The second argument is the world, as PlayTests loops it, so this opens level 1 of worlds
        // 2, 3 and 4.
        string fourth = Session.InLevel(1, 1, prefs =>
        {
            prefs.SetLevelIsLocked(1, 2, 1, false);
            prefs.SetLevelIsLocked(1, 3, 1, false);
            prefs.SetLevelIsLocked(1, 4, 1, false);
        }).Printed;
        // The flags are indexed by id, and id > 0 drops entry 0. The unlocked ids, read as strings
        // in order, must be exactly 4, 5 and 6. The speed achievements stay locked because nothing
        // was solved.
        Assert.Equal(new[] { "4", "5", "6" }, new PlayerPrefsMgr().GetAllAchievementsIsLocked()
            .Select((locked, id) => (locked, id)).Where(a => a.id > 0 && !a.locked).Select(a => a.id.ToString()));
        Assert.Contains(Submitted(6, "expert solver"), fourth);
    }

    [Fact]
    public void TryAchievementsCountTheLinesStartedOnOnePuzzle()
    {
        // In LINE_RESETS mode the line is cleared on lift, so each drag starts a new line. The
        // tries add up across the three Run calls on the same puzzle: 10 drags give achievement 7
        // but not 8, 20 give 8 and 30 give 9.
        var game = Session.InLevel(1, 1, prefs => prefs.GameplayMode = GameMgr.GameplayMode.LINE_RESETS);
        string tries = game.Run(Enumerable.Repeat("drag Node A > Node B", 10).ToArray());
        Assert.Contains(Submitted(7, "humble"), tries);
        Assert.DoesNotContain("_8 (", tries);
        Assert.Contains(Submitted(8, "motivated"), game.Run(Enumerable.Repeat("drag Node A > Node B", 10).ToArray()));
        Assert.Contains(Submitted(9, "determined"), game.Run(Enumerable.Repeat("drag Node A > Node B", 10).ToArray()));
    }

    [Fact]
    public void ReplayAchievementsCountLevelsPlayedThroughOftenEnough()
    {
        string reviewer = Session.InLevel(1, 1, prefs =>
        {
            // Five playthroughs each of levels 1 to 3 in world 3 earn achievement 10 but not 11.
            for (int level = 1; level <= 3; level++) prefs.SetLevelPlaythrough(1, 3, level, 5);
        }).Printed;
        Assert.Contains(Submitted(10, "reviewer"), reviewer);
        Assert.DoesNotContain("_11 (", reviewer);
        string doctoral = Session.InLevel(1, 1, prefs =>
        {
            // Twenty playthroughs each of levels 11 to 20 in world 1 earn both 11 and 12 in one
            // session.
            for (int level = 11; level <= 20; level++) prefs.SetLevelPlaythrough(1, 1, level, 20);
        }).Printed;
        Assert.Contains(Submitted(11, "masteral"), doctoral);
        Assert.Contains(Submitted(12, "doctoral"), doctoral);
    }

    [Fact]
    public void AchievementPagesShowWhatIsUnlockedAndSwitchPages()
    {
        // Only ids 1 and 6 are saved as unlocked. Page one shows slot 1 unlocked and slot 2
        // locked. Id 6 appears in slot 2 of page two, which puts four achievements on each page.
        var game = Session.AtMainMenu(saved: prefs => { prefs.SetAchievementIsLocked(1, false); prefs.SetAchievementIsLocked(6, false); });
        string first = game.Run("click Achievements Button", "show");
        Assert.Contains("Achievement Icon 1 [quickEye]", first);
        Assert.Contains("Achievement Icon 2 [lock]", first);
        Assert.Contains("Achievement Description 1 \"" + Session.Text(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_1) + "\"", first);
        string second = game.Run("click Next Achievement Page Button", "show");
        Assert.Contains("Achievement Icon 2 [expertSolver]", second);
        Assert.Contains("Achievement Title 2 \"" + Session.Text(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_6) + "\"", second);
        Assert.DoesNotContain(Session.Text(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_1), second);
        // Twelve achievements at four per page make three pages. Two Next clicks from page two
        // still show id 12, so paging stops at the last page instead of wrapping around.
        Assert.Contains(Session.Text(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_12), game.Run("click Next Achievement Page Button", "click Next Achievement Page Button", "show"));
        Assert.Contains(Session.Text(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_1), game.Run("click Previous Achievement Page Button", "click Previous Achievement Page Button", "show"));
    }

    [Fact]
    public void TheOlderAchievementScreenListsRowsScrollsAndExits()
    {
        var game = Session.AtMainMenu();
        // Row index 0 shows ACHIEVEMENT_TITLE_1 below, so this older screen numbers its rows from
        // 0, while the paged screen numbers from 1.
        AchievementManager.ACH_MANAGER.UnlockAchievement(0, true);
        string rows = game.Run("load Achievement Screen", "show");
        Assert.Contains("Icon[0] [unlock]", rows);
        Assert.Contains("Icon[1] [lock]", rows);
        Assert.Contains("Title[0] \"" + Session.Text(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_1) + "\"", rows);
        Assert.Contains("Description[0] \"" + Session.Text(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_1) + "\"", rows);
        // Row 9 is absent before scrolling, so only part of the twelve rows (0 to 11) fits on the
        // screen at once.
        Assert.DoesNotContain("Title[9]", rows);
        // Each drag moves 460 pixels along y at x 160. Row 11 and the exit button are expected
        // only after all three drags.
        string[] toLastRow = { "drag 160,10 > 160,470", "drag 160,10 > 160,470", "drag 160,10 > 160,470", "show" };
        string scrolled = game.Run(toLastRow);
        Assert.Contains("Title[11]", scrolled);
        Assert.Contains("ACH_Exit", scrolled);
        Assert.StartsWith("Main Menu\n", game.Run("click ACH_Exit", "show"));
        Assert.Contains("Button Click", Engine.PlayedClips);
        // A second visit must work the same way: the exit button and background are present, and
        // the same drags reach row 11 again.
        string again = game.Run("load Achievement Screen", "show");
        Assert.Contains("ACH_Exit", again);
        Assert.Contains("ACH_BG", again);
        Assert.Contains("Title[11]", game.Run(toLastRow));
    }

    [Fact]
    public void AchievementsAreAddedToTheAndroidActivity()
    {
        new Session().Run("wait 0.1");
        // getAchievements returns one "index|title|state" line per achievement. There are twelve
        // lines, with indices starting at 0, and entries 0 and 9 are checked as locked.
        string added = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<string>("getAchievements");
        string[] lines = added.Split('\n');
        Assert.Equal(12, lines.Length);
        Assert.Equal("0|" + Session.Text(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_1) + "|locked", lines[0]);
        Assert.Equal("9|" + Session.Text(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_10) + "|locked", lines[9]);
    }
}
