/*
 * Checks the localization manager returned by Game.GetLocalizationManager: string lookup by index,
 * choosing the language from the locale passed to Session, text wrapping, encode's character map,
 * font fallback, and the title material for each language. Strings asks the game each time, so the
 * manager is read again after every new Session.
 */
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
    static ILocalizedResource Strings { get { return Game.GetLocalizationManager(); } }

    [Fact]
    public void StringsAreReadByTheirIndex()
    {
        new Session();
        Assert.Equal("English", Strings.GetString(_ILocalizedResource_Impl.LANGUAGE));
        Assert.Contains("(X)", Strings.GetString(_ILocalizedResource_Impl.IG_SCORE_MSG));
        Assert.NotEqual(Strings.GetString(_ILocalizedResource_Impl.LBL_YES), Strings.GetString(_ILocalizedResource_Impl.LBL_NO));
        // An index with no string gives "!string-not-found" instead of throwing.
        Assert.Equal("!string-not-found", Strings.GetString(72));
    }

    /// <summary>
    /// The language comes from the locale before its encoding part. ja_JP gives JA, zh_TW keeps its
    /// region as ZH_TW, pt_BR gives PT, and unknown or C locales fall back to EN.
    /// </summary>
    [Theory]
    [InlineData("ja_JP.UTF-8", "JA")]
    [InlineData("zh_TW.UTF-8", "ZH_TW")]
    [InlineData("pt_BR", "PT")]
    [InlineData("xx_XX.UTF-8", "EN")]
    [InlineData("C.UTF-8", "EN")]
    public void TheLanguageComesFromTheLocale(string lang, string language)
    {
        new Session(lang);
        Assert.Equal(language, Strings.GetLanguage());
    }

    [Fact]
    public void ADialogShowsTheTextOfTheLocalesLanguage()
    {
        var game = Session.AtMainMenu("fr_FR.UTF-8");
        Assert.Equal("Français", Strings.GetString(_ILocalizedResource_Impl.LANGUAGE));
        Assert.Contains("Message \"" + Strings.GetString(_ILocalizedResource_Impl.IG_QUIT) + "\"", game.Run("click Exit Button", "show"));
    }

    [Fact]
    public void WrapTextBreaksAtSpacesInEnglishAndCutsWideScriptsHard()
    {
        new Session();
        // English wrapping breaks before a word that would pass width 6 and keeps that space at
        // the start of the next line. A single word longer than the width stays whole.
        Assert.Equal("aaaa\n bbbb\n cccc", GameMgr.WrapText("aaaa bbbb cccc", 6));
        Assert.Equal("aaaaaaaaaa", GameMgr.WrapText("aaaaaaaaaa", 6));
        // This runs on another task with a five-second limit, so a wrap that never ends on an
        // overlong word fails the test instead of hanging it.
        var longWord = Task.Run(() => GameMgr.WrapText("aa bbbbbbbb cc", 6));
        Assert.True(longWord.Wait(5000));
        Assert.Equal("aa\n bbbbbbbb\n cc", longWord.Result);
        new Session("ja_JP.UTF-8");
        // In Japanese the text is cut after 16 characters at width 28, with no space needed.
        Assert.Equal(new string('a', 16) + "\n" + new string('b', 4), GameMgr.WrapText(new string('a', 16) + new string('b', 4), 28));
    }

    [Fact]
    public void EncodeMapsCharactersThroughTheLanguagesCharmap()
    {
        new Session("ja_JP.UTF-8");
        Assert.Equal("JA", Strings.GetLanguage());
        // With the JA charmap each character becomes its index in the map: U+3042 is 0, U+3044 is
        // 1 and U+3046 is 2. In English the text passes through unchanged.
        Assert.Equal("\u0001\u0000\u0002", Strings.encode("\u3044\u3042\u3046"));
        new Session();
        Assert.Equal("\u3044", Strings.encode("\u3044"));
    }

    [Fact]
    public void FontsFallBackToEnglish()
    {
        new Session("ja_JP.UTF-8");
        // A Japanese session still finds the English font by name, and an unknown name gives null.
        Assert.Equal("NewsCycle-Regular", Strings.getFont("NewsCycle-Regular").name);
        Assert.Null(Strings.getFont("Missing"));
    }

    [Theory]
    [InlineData("C", "Title EN")]
    [InlineData("ja_JP.UTF-8", "Title JA")]
    [InlineData("zh_CN.UTF-8", "Title ZHCN")]
    [InlineData("iw_IL.UTF-8", "Title HE")]
    [InlineData("de_DE.UTF-8", "Title EN")]
    public void TheTitleShowsTheMaterialOfTheLanguage(string lang, string material)
    {
        // German has no title material of its own and falls back to EN.
        Assert.Contains("  Title [" + material + "]\n", Session.AtMainMenu(lang).Screen());
    }
}
