/*
 * Drives Survival mode through the Session harness from the main menu. Solving puzzles raises the
 * score, while a failed drag or a quit from pause ends the run on the score screen. A qualifying
 * score is named with the arrow buttons and stored in the local ranking. The global ranking is
 * filled on the NetworkManager before the session boots, so it shows beside an empty local one.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SurvivalTests
{
    static Session InSurvival()
    {
        var game = Session.AtMainMenu();
        game.Run("click Play Survival Button", "click Start Survival Button");
        return game;
    }

    [Fact]
    public void ClearedPuzzlesScoreAndAQualifyingScoreIsNamedIntoTheLocalRanking()
    {
        var game = InSurvival();
        Assert.DoesNotContain("Reset Path Button", game.Screen());
        Assert.Contains("  Next Level Button\n", game.Run(Session.Solution(1, 1), "show"));
        // Dragging from Node A to a bare screen point fails the second puzzle, which ends the run
        // with a score of one for the puzzle already cleared.
        string over = game.Run("click Next Level Button", "drag Node A > 10,10", "wait 3", "show");
        Assert.Contains(Session.Text(_ILocalizedResource_Impl.IG_SCORE_MSG).Replace("(X)", "1"), over);
        // Leaving is disabled while the qualifying score still waits for a name.
        Assert.Contains("Go To Main Menu Button (disabled)", over);
        Assert.Contains("Character 1 \"A\"", over);

        // Up turns the first character from A to B, and Right then moves to the second character,
        // which stays A, giving the name "BA".
        Engine.Tap(GameObject.Find("Input Name Up Button"));
        Engine.RunFrame();
        string ranked = game.Run("click Input Name Right Button", "wait 1", "click Confirm Input Name Button", "show");
        Assert.Contains("game hall score 1 (High Score, 0)", ranked);
        Assert.Contains("Rank 1 Name \"BA\"", ranked);
        Assert.Contains("Rank 1 Score \"1\"", ranked);
        Assert.Contains("Rank 2 Name \"EMPTY\"", ranked);
        Assert.Equal("BA", new PlayerPrefsMgr().GetRankName(1));
        Assert.StartsWith("Main Menu\n", game.Run("click Close Ranking Button", "show"));
    }

    [Fact]
    public void AFailedFirstPuzzleEndsTheRunWithNoScoreToRank()
    {
        var game = InSurvival();
        string over = game.Run("drag Node A > Node B", "wait 1", "show");
        // A score of 0 does not enter the ranking, so no name characters appear and the main menu
        // button works.
        Assert.Contains(Session.Text(_ILocalizedResource_Impl.IG_SCORE_MSG).Replace("(X)", "0"), over);
        Assert.DoesNotContain("Character 1", over);
        Assert.StartsWith("Main Menu\n", game.Run("click Go To Main Menu Button", "show"));
    }

    [Fact]
    public void PauseInSurvivalCanQuitTheRun()
    {
        var game = InSurvival();
        Assert.Contains("  Quit Survival Button\n", game.Run("click Pause Button", "show"));
        Assert.Contains(Session.Text(_ILocalizedResource_Impl.IG_SCORE_MSG).Replace("(X)", "0"), game.Run("click Quit Survival Button", "show"));
    }

    [Fact]
    public void TheGlobalRankingShowsWhatTheServerHolds()
    {
        NetworkManager.GetInstance().AddToLeaderboard("ZED", "99999");
        var game = Session.AtMainMenu();
        game.Run("click Play Survival Button", "click Show Ranking Button");
        string global = game.Run("click Global Ranking Button", "show");
        // The regex requires the score line to follow directly after the name line.
        Assert.Matches(new Regex("Rank 1 Name \"ZED\"[^\n]*\n  Rank 1 Score \"99999\""), global);
        Assert.Contains("Rank 1 Name \"EMPTY\"", game.Run("click Local Ranking Button", "show"));
    }
}
