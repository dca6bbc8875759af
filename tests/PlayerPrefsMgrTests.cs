/*
 * Checks the defaults that a fresh PlayerPrefsMgr reports after all prefs are deleted, and that
 * registering scores keeps a ranking of ten places sorted from the highest score down.
 */
using UnityEngine;
using Xunit;

public class PlayerPrefsMgrTests
{
    [Fact]
    public void EverythingHasItsDefaultBeforeItIsSaved()
    {
        PlayerPrefs.DeleteAll();
        var prefs = new PlayerPrefsMgr();
        Assert.True(prefs.GetLevelIsLocked(1, 1, 1));
        Assert.Equal(float.MaxValue, prefs.GetLevelBestTime(1, 1, 1));
        Assert.True(prefs.GetAchievementIsLocked(12));
        Assert.True(prefs.GetRankisSent(1));
        Assert.Equal("EMPTY", prefs.GetRankName(10));
        Assert.True(prefs.isFirstRun);
        Assert.False(prefs.isTutorialDone || prefs.isSFXMute || prefs.isRateAppDone);
        Assert.Equal(GameMgr.GameplayMode.LINE_PERSISTS, prefs.GameplayMode);
    }

    [Fact]
    public void TheRankingKeepsTheBestTenInOrder()
    {
        PlayerPrefs.DeleteAll();
        var prefs = new PlayerPrefsMgr();
        Assert.False(prefs.CheckForRanking(0));
        prefs.RegisterToRanking("FIVE", 5);
        prefs.RegisterToRanking("NINE", 9);
        prefs.RegisterToRanking("SEVEN", 7);
        // Slots are 1-based, so slot 0 is never filled. After three entries, which land highest
        // first, slot 4 still reads "EMPTY" with score 0.
        Assert.Equal(new[] { null, "NINE", "SEVEN", "FIVE", "EMPTY" }, prefs.GetRankingNames()[0..5]);
        Assert.Equal(new[] { 0, 9, 7, 5, 0 }, prefs.GetRankingScores()[0..5]);
        Assert.False(prefs.GetRankisSent(2));
        prefs.SetRankisSent(3, true);
        prefs.RegisterToRanking("EIGHT", 8);
        // Inserting 8 above 7 pushes SEVEN from rank 3 to rank 4, and its sent flag moves with it
        // while the new entry starts unsent.
        Assert.False(prefs.GetRankisSent(3));
        Assert.True(prefs.GetRankisSent(4));
        for (int score = 10; score < 20; score++) prefs.RegisterToRanking("HIGH", score);
        // Scores 10 to 19 fill all ten places, so a score equal to the lowest one (10) does not
        // qualify, and 11 does.
        Assert.False(prefs.CheckForRanking(10));
        Assert.True(prefs.CheckForRanking(11));
        Assert.Equal(19, prefs.GetRankScore(1));
        Assert.Equal(10, prefs.GetRankScore(10));
    }
}
