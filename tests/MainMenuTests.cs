/*
 * Exercises the splash and main menu, and in OptionsTests the options dialog. It covers the exit,
 * feedback, more-apps, reset and rating dialogs, run counting, the back key, the sound and
 * gameplay-mode toggles, and the tutorial. Persistence is checked with a fresh PlayerPrefsMgr or
 * with a second Session created with nextRun: true. Engine.PlayedClips and Engine.QuitRequested
 * record played audio and quit requests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void SplashAnimatesThenTheMainMenuOpensAfter267SecondsWithTheVersion()
    {
        var game = new Session();
        string splash = game.Run("wait 1", "show");
        Assert.StartsWith("Splash\n", splash);
        // One second in, the splash shows a frame numbered 10 to 69 in its last two digits, not
        // its first frame.
        Assert.Matches(@"Splash \[dorritor100[1-6]\d\]", splash);
        Assert.DoesNotContain("[dorritor10001]", splash);
        // Timing is pinned from both sides: still on the splash at 2.6 seconds, and on the main
        // menu by 2.8 seconds.
        Assert.StartsWith("Splash\n", game.Run("wait 1.6", "show"));
        string menu = game.Run("wait 0.2", "show");
        Assert.StartsWith("Main Menu\n", menu);
        Assert.Contains("  Play Button", menu);
        Assert.Contains("  Version 10.16.2.2.102\n", menu);
    }

    [Fact]
    public void ExitAsksFirstNoClosesYesQuits()
    {
        var game = Session.AtMainMenu();
        string asked = game.Run("click Exit Button", "show");
        Assert.Contains("Message \"" + Session.Text(_ILocalizedResource_Impl.IG_QUIT) + "\"", asked);
        // While the exit dialog is open the menu's Play Button is listed as disabled.
        Assert.Contains("  Play Button (disabled)", asked);
        string closed = game.Run("click No Button", "show");
        Assert.DoesNotContain("Message", closed);
        // After No, the menu buttons are listed without the disabled mark.
        Assert.Contains("  Play Survival Button\n", closed);
        game.Run("click Exit Button");
        // The player's Run reports false for the Yes click, and Engine records the quit request.
        Assert.False(game.player.Run("click Yes Button"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void FeedbackOpensTheMailComposer()
    {
        var game = Session.AtMainMenu();
        Assert.Contains(Session.Text(_ILocalizedResource_Impl.MSG_FEEDBACK), game.Run("click Feedback Button", "show"));
        Assert.Contains("mail to feedback@mail.example", game.Run("click Yes Button"));
    }

    [Fact]
    public void MoreAppsOpensTheStorePageAndTheHallButtonShowsTheGameHall()
    {
        var game = Session.AtMainMenu();
        Assert.Contains(Session.Text(_ILocalizedResource_Impl.MORE_APPS), game.Run("click More Apps Button", "show"));
        Assert.Contains("open URL https://play.google.com/store/apps/developer?id=", game.Run("click Yes Button"));
        Assert.Contains("game hall shown", game.Run("click DORRITOR Button"));
    }

    [Fact]
    public void ResetLocksEveryLevelButTheFirstAndReopensTheMenu()
    {
        var game = Session.AtMainMenu(saved: prefs => { prefs.SetLevelIsLocked(1, 1, 5, false); prefs.isFirstRun = false; });
        Assert.Contains(Session.Text(_ILocalizedResource_Impl.MSG_POPUP_5), game.Run("click Reset Button", "show"));
        string menu = game.Run("click Yes Button", "show");
        var prefs = new PlayerPrefsMgr();
        // Reset locks level 5 again, keeps level 1 open, and sets the first-run flag back to true.
        Assert.True(prefs.GetLevelIsLocked(1, 1, 5));
        Assert.False(prefs.GetLevelIsLocked(1, 1, 1));
        Assert.True(prefs.isFirstRun);
        Assert.StartsWith("Main Menu\n", menu);
        Assert.Contains("  Play Button", menu);
    }

    [Fact]
    public void ThirdRunOffersMoreAppsAndFifthRunAsksForARating()
    {
        // A saved RunCounter of 2 brings the free-app offer about a second after the menu opens. A
        // counter of 4 brings the rating prompt instead.
        var third = Session.AtMainMenu(saved: prefs => prefs.RunCounter = 2);
        Assert.Contains(Session.Text(_ILocalizedResource_Impl.TTL_FREEAPP), third.Run("wait 1", "show"));
        Assert.Contains("open URL http://moreapps.example/apps.php?pname=com.example.puzzles", third.Run("click Yes Button"));
        // Accepting the offer also clears isFirstRun.
        Assert.False(new PlayerPrefsMgr().isFirstRun);

        var fifth = Session.AtMainMenu(saved: prefs => prefs.RunCounter = 4);
        string asked = fifth.Run("wait 1", "show");
        Assert.Contains(Session.Text(_ILocalizedResource_Impl.TXT_RATE), asked);
        Assert.Contains("  Never Rate App Button\n", asked);
        fifth.Run("click Never Rate App Button");
        // Never Rate marks rating as done and resets RunCounter to 0.
        Assert.True(new PlayerPrefsMgr().isRateAppDone);
        Assert.Equal(0, new PlayerPrefsMgr().RunCounter);
    }

    [Fact]
    public void BackKeyOnTheMenuAsksToExitAndClosesTheDialog()
    {
        var game = Session.AtMainMenu();
        // The first Escape opens the quit dialog, and the second closes it without quitting.
        Assert.Contains(Session.Text(_ILocalizedResource_Impl.IG_QUIT), game.Run("key escape", "show"));
        Assert.DoesNotContain(Session.Text(_ILocalizedResource_Impl.IG_QUIT), game.Run("key escape", "show"));
        Assert.False(Engine.QuitRequested);
    }
}

public class OptionsTests
{
    static AudioSource[] GameManagerSounds()
    {
        // Includes child objects, so the mute check covers every sound under the Game Manager.
        return GameObject.Find("Game Manager").GetComponentsInChildren<AudioSource>();
    }

    static UIControl Toggle(string name)
    {
        // Single throws unless exactly one registered control has this name, so a duplicate toggle
        // fails the test.
        return UIManager.GetInstance().controls.Values.Single(c => c.name == name);
    }

    [Fact]
    public void SoundTogglesAreSavedAppliedAndShownOnTheNextRun()
    {
        var game = Session.AtMainMenu();
        Assert.Equal(new[] { "Game BGM" }, Engine.PlayedClips);
        game.Run("click Options Button");
        // isChecked means the sound is on: true before muting, and false on the next run after
        // muting.
        Assert.True(Toggle("SFX Toggle Button").isChecked);
        game.Run("click SFX Toggle Button", "click BGM Toggle Button");
        var prefs = new PlayerPrefsMgr();
        Assert.True(prefs.isSFXMute && prefs.isBGMMute);
        Assert.All(GameManagerSounds(), sound => Assert.True(sound.mute));
        Engine.PlayedClips.Clear();
        game.Run("click No Button");
        // The clip list is cleared first, so clicking No with sound muted must play nothing at
        // all.
        Assert.Empty(Engine.PlayedClips);

        // The second run plays nothing over three seconds and a Play click, and after Escape both
        // toggles read unchecked.
        var nextRun = new Session(nextRun: true);
        nextRun.Run("wait 3", "click Play Button");
        Assert.Empty(Engine.PlayedClips);
        nextRun.Run("key escape");
        Assert.False(Toggle("SFX Toggle Button").isChecked);
        Assert.False(Toggle("BGM Toggle Button").isChecked);
    }

    [Fact]
    public void DotsSoundTheirClipsInTurnUnlessSoundIsMuted()
    {
        var game = Session.InLevel(1, 1);
        Engine.PlayedClips.Clear();
        game.Run(Session.Solution(1, 1));
        // Each dot reached plays the next numbered clip in turn: 1, 2, 3 for the three-dot
        // solution of 1-1.
        Assert.Equal(new[] { "1", "2", "3" }, Engine.PlayedClips);
        game = Session.InLevel(1, 1, prefs => prefs.isSFXMute = true);
        Engine.PlayedClips.Clear();
        game.Run(Session.Solution(1, 1));
        Assert.Empty(Engine.PlayedClips);
    }

    [Fact]
    public void GameplayModeToggleSwitchesBetweenLineResetsAndLinePersists()
    {
        var game = Session.AtMainMenu();
        Assert.False(Toggle("Gameplay Mode Toggle Button").isChecked);
        game.Run("click Options Button", "click Gameplay Mode Toggle Button");
        Assert.Equal(GameMgr.GameplayMode.LINE_RESETS, new PlayerPrefsMgr().GameplayMode);
        // After Reset reopens the menu, the toggle reads checked to match the saved LINE_RESETS.
        // Clicking it again switches back to LINE_PERSISTS.
        game.Run("click No Button", "click Reset Button", "click Yes Button");
        Assert.True(Toggle("Gameplay Mode Toggle Button").isChecked);
        game.Run("click Options Button", "click Gameplay Mode Toggle Button");
        Assert.Equal(GameMgr.GameplayMode.LINE_PERSISTS, new PlayerPrefsMgr().GameplayMode);
    }

    [Fact]
    public void ViewTutorialShowsTheTutorialUntilTapped()
    {
        var game = Session.AtMainMenu();
        string tutorial = game.Run("click Options Button", "click View Tutorial Button", "show");
        Assert.Contains("Hint Tutorial Text \"" + Session.Text(_ILocalizedResource_Impl.IG_MECHANIC_2) + "\"", tutorial);
        Assert.Contains("Teleport Tutorial Text \"" + Session.Text(_ILocalizedResource_Impl.IG_MECHANIC_5) + "\"", tutorial);
        string menu = game.Run("click Tutorial Image", "show");
        // Tapping the image removes every Tutorial entry from the dump.
        Assert.DoesNotContain("Tutorial", menu);
        Assert.Contains("  Play Button", menu);
    }
}
