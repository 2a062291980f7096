/*
 * Checks the limits and edge cases behind scoring, shields, the players-percent message, the
 * shield bonus, the promoted-game shop button and obstacle triggering. Like the play tests, each
 * one starts from the base constructor's fresh scene and drives it with input commands and engine
 * time; HitTheBomb and NewBomb set up the repeated failing run and custom-placed bombs.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that play rests on, where a fault would hide.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Saves the level index, restarts so it is loaded, then steers right into the first bomb,
    /// which fails the run.
    /// </summary>
    static void HitTheBomb(int level = 0)
    {
        Utils.SetCurrentLevelIndex(level);
        Play("retry", "right 0.18", "wait 1");
    }

    [Fact]
    public void ProgressIsCappedAt99AndSavedOnlyWhenBetter()
    {
        HitTheBomb();
        // A bomb hit on level 1 saves 11 percent with no diamonds.
        Assert.Equal(11, Utils.GetProgress(1));
        Play("retry");
        RollTo(14);
        Play("right 0.1", "wait 1");
        Assert.Equal("11%", Main.progressText.text);
        // The second run also reaches 11 percent with two diamonds, but equal progress is not
        // better, so the saved diamond count stays 0 from the first run.
        Assert.Equal(0, Utils.GetNumDiamond(1));
        Play("retry");
        // Shortening the level makes the same hit exceed 100 percent, which is capped at 99.
        Main.myLevel.levelLength = 10;
        Play("right 0.18", "wait 1");
        Assert.Equal("99%", Main.progressText.text);
        Assert.Equal(99, Utils.GetProgress(1));
    }

    [Fact]
    public void ShieldsCannotBeSpentAtZeroNorStackedAndGoASecondAfterAbsorbingAHit()
    {
        Play("press Shield");
        Assert.False(Main.usingShield);
        CurrencyController.CreditBalance(2);
        // The second press is ignored while a shield is in use, so only one is spent.
        Play("retry", "press Shield", "press Shield");
        Assert.Equal(1, CurrencyController.GetBalance());
        Play("right 0.18", "wait 1");
        Assert.Contains("HitItems", Sounds);
        Assert.True(Main.usingShield);
        // One second after absorbing the hit the shield is gone, the ball material is back to
        // normal and the run has not failed.
        Play("wait 1");
        Assert.False(Main.usingShield);
        Assert.Same(MonoUtils.instance.ballNormal, Ball.instance.GetComponent<Renderer>().material);
        Assert.False(Main.failScreen.activeSelf);
    }

    [Theory]
    [InlineData(0, "% of players completed this level. Keep fighting, you can do it")]
    [InlineData(1, "% of players completed this level. Keep fighting and be one of them")]
    [InlineData(2, "% of players completed this level. Keep fighting and be one of them")]
    [InlineData(3, "% of players completed this level. Keep fighting, you can do it")]
    [InlineData(4, "% ")]
    public void ThePlayersPercentMessageFollowsTheLevel(int levelIndex, string message)
    {
        HitTheBomb(levelIndex);
        string text = Main.playerPercentText.text;
        // Indices 0 and 3 say "you can do it", 1 and 2 say "be one of them", and index 4 shows
        // only the number and "% ".
        Assert.Equal(message, text.Substring(text.IndexOf('%')));
        // Invariant culture reads the decimal point the same on every machine locale.
        float percent = float.Parse(text.Substring(0, text.IndexOf('%')), System.Globalization.CultureInfo.InvariantCulture);
        // The 0.05 margin allows the shown figure to differ slightly from the level's bounds.
        Assert.InRange(percent, Main.myLevel.minPercent - 0.05f, Main.myLevel.maxPercent + 0.05f);
    }

    [Fact]
    public void ThePlayersPercentSaysCompletedOnceDoneAndIsHiddenOffline()
    {
        // Saved progress of 100 marks the level as done before the run.
        Utils.SetProgress(1, 100);
        HitTheBomb();
        Assert.EndsWith("of players completed this level. You are one of them", Main.playerPercentText.text);
        Play("offline");
        HitTheBomb();
        Assert.False(Main.playerPercentText.gameObject.activeSelf);
    }

    [Fact]
    public void TheBonusCountdownSurvivesARetryAndPaysOnce()
    {
        CurrencyController.CreditBalance(1);
        // The countdown started by spending the last shield keeps running across the retry and
        // pays once 600 s have passed.
        Play("retry", "press Shield", "retry", "wait 600.2");
        Assert.Equal(5, CurrencyController.GetBalance());
        Play("wait 600", "retry", "wait 600.2");
        Assert.Equal(5, CurrencyController.GetBalance());
    }

    [Fact]
    public void EveryPromotedGameInstalledHidesTheInstallButton()
    {
        // Opening the shop with both promoted games installed hides the install button.
        Play("install com.example.skyhop", "press AddShield", "press Back", "install com.example.tilerun", "press AddShield");
        Assert.True(Main.shopScreen.activeSelf);
        Assert.False(Main.installGameButton.activeSelf);
        AndroidJavaObject.installedPackages.Clear(); // the player uninstalls both
        // The button is re-evaluated each time the shop opens, so it reappears after both are
        // removed.
        Play("press Back", "press AddShield");
        Assert.True(Main.installGameButton.activeSelf);
    }

    [Fact]
    public void AnObstacleActsOnStartOrNearTheBallButNeverWhenPassedOrAtRadiusMinusOne()
    {
        // Bombs sit at x 10, off the ball's path: one behind the start, one with radius -1, and
        // one far ahead that acts on start.
        Bomb passed = NewBomb(-3, 15, false), never = NewBomb(10, -1, false), onStart = NewBomb(100, 15, true);
        Play("wait 0.6");
        // Only the on-start bomb has moved; it rises to y 4 within 0.6 s.
        Assert.Equal(4, onStart.transform.position.y, 3);
        RollTo(30);
        Assert.Equal(0, passed.transform.position.y);
        Assert.Equal(0, never.transform.position.y);
    }

    static Bomb NewBomb(float z, float radius, bool doOnStart)
    {
        // Built inactive so radius and doOnStart are set before the component wakes on
        // SetActive(true).
        GameObject go = new GameObject("Test Bomb");
        go.SetActive(false);
        go.transform.position = new Vector3(10, 0, z);
        Bomb bomb = go.AddComponent<Bomb>();
        bomb.radius = radius;
        bomb.doOnStart = doOnStart;
        go.SetActive(true);
        return bomb;
    }
}
