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
    }
}
