/*
 * Checks the level select screen through its dump, which lists buttons as "Level Button
 * world-level" and marks locked ones "(disabled)". It also reads Session.Puzzle after a level is
 * opened.
 */
using Xunit;

public class LevelSelectTests
{
    [Fact]
    public void OnlyUnlockedLevelButtonsAreEnabled()
    {
        var game = Session.AtMainMenu(saved: prefs => prefs.SetLevelIsLocked(1, 1, 2, false));
        string screen = game.Run("click Play Button", "show");
        Assert.StartsWith("Level Select", screen);
        Assert.Contains("  Level Button 1-1\n", screen);
        Assert.Contains("  Level Button 1-2\n", screen);
        Assert.Contains("  Level Button 1-3 (disabled)\n", screen);
        // Clicking a disabled button leaves the screen on Level Select.
        Assert.StartsWith("Level Select\n", game.Run("click Level Button 1-3", "show"));
    }

    [Fact]
    public void PagesSwitchOneWorldAtATimeAndStopAtBothEnds()
    {
        var game = Session.AtMainMenu(saved: prefs => prefs.SetLevelIsLocked(1, 2, 1, false));
        // Previous on the first page stays on world 1.
        game.Run("click Play Button", "click Previous Page Button");
        Assert.Contains("Title [World Banner 1]", game.Screen());
        string second = game.Run("click Next Page Button", "show");
        Assert.Contains("Title [World Banner 2]", second);
        Assert.Contains("  Level Button 2-1\n", second);
        Assert.Contains("  Level Button 2-2 (disabled)\n", second);
        Assert.DoesNotContain("Level Button 1-", second);
        // From page two, two Next clicks show world 3, and two Previous clicks lead back to world
        // 1, so paging stops at both ends.
        string last = game.Run("click Next Page Button", "click Next Page Button", "show");
        Assert.Contains("Title [World Banner 3]", last);
        Assert.Contains("Title [World Banner 1]", game.Run("click Previous Page Button", "click Previous Page Button", "show"));
    }

    [Fact]
    public void ALevelButtonOpensItsLevel()
    {
        var game = Session.InLevel(2, 1);
        string screen = game.Screen();
        Assert.StartsWith("In-Game\n", screen);
        Assert.Contains("Level Indicator(Clone) \"1\"", screen);
        // Session.InLevel(2, 1) opens a puzzle whose indicator reads 1, with three nodes and a
        // second edge that needs two strokes.
        Assert.Equal(3, Session.Puzzle.puzzleNodes.Count);
        Assert.Equal(2, Session.Puzzle.puzzleEdges[1].StrokeAmount);
    }
}
