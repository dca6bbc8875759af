/*
 * Plays puzzles through drag commands and checks the outcomes. These are the win dialog,
 * unlocking, and the playthrough counts and best times saved in PlayerPrefsMgr, plus the full run
 * through three worlds, pause, hint, reset path and the back key; PuzzleRuleTests adds the edge
 * rules. Drags list nodes joined by ">". The dump shows each edge with its line renderer material
 * and each node with its colour. Session.Puzzle exposes live state such as nodeHistory,
 * puzzleTries and isPuzzleClear.
 */
using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void SolvingALevelOpensTheWinDialogUnlocksTheNextAndKeepsTheBestTime()
    {
        var game = Session.InLevel(1, 1);
        // Waiting twelve seconds between the two strokes pushes the finish time above 10 seconds.
        Assert.Contains("  Next Level Button\n", game.Run("drag Node B > Node C", "wait 12", "drag Node C > Node A", "show"));
        var prefs = new PlayerPrefsMgr();
        Assert.False(prefs.GetLevelIsLocked(1, 1, 2));
        Assert.Equal(1, prefs.GetLevelPlaythrough(1, 1, 1));
        Assert.True(Session.Puzzle.puzzleFinishTime > 10);
        Assert.Equal(Session.Puzzle.puzzleFinishTime, prefs.GetLevelBestTime(1, 1, 1));

        // An immediate second solve is quicker, and its finish time becomes the stored best.
        game.Run("click Go To Level Select Button", "click Level Button 1-1", Session.Solution(1, 1));
        float best = Session.Puzzle.puzzleFinishTime;
        Assert.Equal(best, prefs.GetLevelBestTime(1, 1, 1));

        // A third solve, delayed by a two-second drag, is slower. The best time stays unchanged
        // while the playthrough count reaches 3.
        game.Run("click Go To Level Select Button", "click Level Button 1-1", "drag Node B", "wait 2", Session.Solution(1, 1));
        Assert.True(Session.Puzzle.puzzleFinishTime > best);
        Assert.Equal(3, prefs.GetLevelPlaythrough(1, 1, 1));
        Assert.Equal(best, prefs.GetLevelBestTime(1, 1, 1));
    }

    [Fact]
    public void EveryLevelIsSolvedByItsDragAndNextLevelGoesOnThroughTheWorldsToTheMenu()
    {
        var game = Session.AtMainMenu();
        // The first level opens with a tutorial image, which is tapped away before play.
        game.Run("click Play Button", "click Level Button 1-1", "click Tutorial Image");
        for (int world = 1; world <= 3; world++)
        {
            for (int level = 1; level <= 20; level++)
            {
                Assert.Contains("Level Indicator(Clone) \"" + level + "\"", game.Screen());
                Assert.Contains("  Next Level Button\n", game.Run(Session.Solution(world, level), "show"));
                game.Run("click Next Level Button");
            }
            // After the twentieth level of each world, level 1 of the next world is unlocked.
            // After world 3, Next Level leads back to the main menu.
            Assert.False(new PlayerPrefsMgr().GetLevelIsLocked(1, world + 1, 1));
        }
        Assert.StartsWith("Main Menu\n", game.Screen());
    }

    [Fact]
    public void PauseStopsThePuzzleUntilResumedAndLeadsOut()
    {
        var game = Session.InLevel(1, 1);
        Assert.Contains("  Resume Button\n", game.Run("click Pause Button", "show"));
        game.Run(Session.Solution(1, 1));
        // While paused, the solution drags do nothing: the puzzle stays unsolved and no nodes are
        // recorded.
        Assert.False(Session.Puzzle.isPuzzleClear);
        Assert.Empty(Session.Puzzle.nodeHistory);
        // After resuming, each drag starts at screen point 160,254 before reaching the nodes, and
        // the puzzle still clears.
        game.Run("click Resume Button", Session.Solution(1, 1).Replace("drag ", "drag 160,254 > "));
        Assert.True(Session.Puzzle.isPuzzleClear);

        game = Session.InLevel(1, 1);
        Assert.StartsWith("Main Menu\n", game.Run("click Pause Button", "click Go To Main Menu Button", "show"));
    }

    [Fact]
    public void HintTintsTheHintDotForTwoSeconds()
    {
        var game = Session.InLevel(1, 1);
        Assert.Contains("  Node B (0, 1, 0)\n", game.Screen());
        string hinted = game.Run("click Hint Button", "show");
        // The hint changes node B from (0, 1, 0) to (0, 1, 1), leaves A unchanged, and restores B
        // after two seconds.
        Assert.Contains("  Node B (0, 1, 1)\n", hinted);
        Assert.Contains("  Node A (0, 1, 0)\n", hinted);
        Assert.Contains("  Node B (0, 1, 0)\n", game.Run("wait 2", "show"));
    }

    [Fact]
    public void ResetPathClearsTheStrokesButKeepsTheTries()
    {
        var game = Session.InLevel(1, 1);
        // Orange marks a stroked edge. Reset path turns it back to blue and clears the history,
        // but the try count stays at 1.
        Assert.Contains("Edge BC [Line Renderer Orange]", game.Run("drag Node B > Node C", "show"));
        string reset = game.Run("click Reset Path Button", "show");
        Assert.Contains("Edge BC [Line Renderer Blue]", reset);
        Assert.Empty(Session.Puzzle.nodeHistory);
        Assert.Equal(1, Session.Puzzle.puzzleTries);
    }

    [Fact]
    public void BackKeyPausesPlayClosesDialogsAndLeavesEachScreen()
    {
        var game = Session.InLevel(1, 1);
        Assert.Contains("  Resume Button\n", game.Run("key escape", "show"));
        // Escape pauses play and deactivates the nodes, and a second Escape resumes. After the
        // win, Escape leads to level select, then to the main menu, and it also leaves the
        // achievements screen.
        Assert.True(Session.Puzzle.deactivatedNodes);
        Assert.DoesNotContain("Resume Button", game.Run("key escape", "show"));
        Assert.False(Session.Puzzle.deactivatedNodes);
        game.Run(Session.Solution(1, 1));
        Assert.StartsWith("Level Select\n", game.Run("key escape", "show"));
        Assert.StartsWith("Main Menu\n", game.Run("key escape", "show"));
        Assert.StartsWith("New Achievements Screen\n", game.Run("click Achievements Button", "show"));
        Assert.StartsWith("Main Menu\n", game.Run("key escape", "show"));
    }
}

public class PuzzleRuleTests
{
    [Fact]
    public void ADoublePassEdgeIsDoneOnlyAfterTwoStrokes()
    {
        var game = Session.InLevel(2, 1);
        // In level 2-1, edge BC starts green and turns blue after one stroke. The second stroke,
        // inside B > C > A, finishes the puzzle.
        Assert.Contains("Edge BC [Line Renderer Green]", game.Screen());
        Assert.Contains("Edge BC [Line Renderer Blue]", game.Run("drag Node C > Node B", "show"));
        game.Run("drag Node B > Node C > Node A");
        Assert.True(Session.Puzzle.isPuzzleClear);
    }

    [Fact]
    public void AOneDirectionLinkCanBeDrawnOneWayOnly()
    {
        var game = Session.InLevel(3, 1);
        // C to D leaves the edge blue and unstroked. After a reset, D to C turns it orange, so
        // only that direction counts.
        Assert.Contains("Edge CD [Line Renderer Blue]", game.Run("drag Node C > Node D", "show"));
        Assert.Contains("Edge CD [Line Renderer Orange]", game.Run("click Reset Path Button", "drag Node D > Node C", "show"));
    }

    [Fact]
    public void ATeleportDotSendsTheLineOnToItsTarget()
    {
        var game = Session.InLevel(3, 11);
        Assert.Contains("  Node D (1, 0, 0)\n", game.Screen());
        string screen = game.Run("drag Node B > Node C > Node D > Node B", "show");
        // A is recorded between D and the final B, so the line jumps from the red teleport dot D
        // to A and continues from there.
        Assert.Equal(new[] { "Node B", "Node C", "Node D", "Node A", "Node B" }, Session.Puzzle.nodeHistory.ConvertAll(n => n.name));
        Assert.Contains("Edge AB [Line Renderer Blue]", screen);
        Assert.Contains("Edge BD [Line Renderer Blue]", screen);
    }

    [Fact]
    public void TheLineResetsOnLiftInLineResetsModeAndPersistsOtherwise()
    {
        var resets = Session.InLevel(1, 1, prefs => prefs.GameplayMode = GameMgr.GameplayMode.LINE_RESETS);
        string lifted = resets.Run("drag Node B > Node C", "show");
        // In LINE_RESETS mode lifting clears the line: the edge is blue again, the history is
        // empty, and no Reset Path button is listed.
        Assert.DoesNotContain("Reset Path Button", lifted);
        Assert.Contains("Edge BC [Line Renderer Blue]", lifted);
        Assert.Empty(Session.Puzzle.nodeHistory);

        var persists = Session.InLevel(1, 1);
        // In the default mode the line survives between drags, so two separate strokes solve 1-1.
        persists.Run("drag Node B > Node C", "drag Node C > Node A");
        Assert.True(Session.Puzzle.isPuzzleClear);
    }

    [Fact]
    public void AWrongPathStrokesNothing()
    {
        var game = Session.InLevel(1, 1);
        // A to B has no edge in 1-1 and adds nothing. A > C > A strokes AC once and refuses to
        // retrace it, so the history stops at A, C.
        string screen = game.Run("drag Node A > Node B", "drag Node A > Node C > Node A", "show");
        Assert.Contains("Edge BC [Line Renderer Blue]", screen);
        Assert.Contains("Edge AC [Line Renderer Orange]", screen);
        Assert.Equal(new[] { "Node A", "Node C" }, Session.Puzzle.nodeHistory.ConvertAll(n => n.name));
        Assert.False(Session.Puzzle.isPuzzleClear);
    }

    [Fact]
    public void EdgesAreFoundByNameEitherWayRound()
    {
        var game = Session.InLevel(1, 1);
        // Reversing the edge's name must not break the lookup.
        GameObject.Find("Edge BC").name = "Edge CB";
        game.Run(Session.Solution(1, 1));
        Assert.True(Session.Puzzle.isPuzzleClear);
    }
}
