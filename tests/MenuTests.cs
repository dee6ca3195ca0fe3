/*
 * Drives the program from launch with scripted commands and checks the splash, the hand choice,
 * the menu panels, the level carousel and quitting by timings, positions and alphas. It then
 * checks how GameManager records, saves, reloads and formats best times. Command times add up
 * across calls within a test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The splash, the choice of hand, the menu and what GameManager keeps.
public class MenuTests : Play
{
    [Fact]
    public void SplashWaitsFadesTheLogoInHoldsItFadesOutAndLoadsInit()
    {
        // The logo is hidden at 0.9 s, half visible at 1.5 s and full at 3.5 s. At 4.5 s the logo
        // and the volume are both about half, and init is loaded by 5.2 s.
        Do("run 0.9");
        Assert.Equal(0f, Alpha("Logo"));
        Do("run 0.6");
        Assert.InRange(Alpha("Logo"), 0.3f, 0.7f);
        Do("run 2");
        Assert.Equal(1f, Alpha("Logo"));
        Do("run 1");
        Assert.InRange(Alpha("Logo"), 0.3f, 0.7f);
        Assert.InRange(AudioListener.volume, 0.3f, 0.7f);
        Do("run 0.7");
        Assert.Equal("init", Engine.scene);
    }

    [Theory]
    [InlineData("Right", true)]
    [InlineData("Left", false)]
    public void ChoosingAHandKeepsItAndReachesTheMenuAfterOneFade(string hand, bool right)
    {
        // No Fade object exists before the click, and the menu loads 0.5 s after it.
        Do("run 5.7");
        Assert.False(GameObject.Find("Fade"));
        Do($"click {hand}Button", "run 0.3");
        Assert.Equal(right, GameManager.Instance.RightHanded);
        Assert.InRange(Alpha("Fade"), 0.5f, 0.9f);
        Do("run 0.2");
        Assert.Equal("menu", Engine.scene);
        Assert.Contains("log: GameManager: data loaded", printed);
    }

    [Fact]
    public void MenuShowsNoBestTimesYetAndSlidesBetweenItsPanels()
    {
        ToMenu();
        foreach (string label in new[] { "BestEasy", "BestNormal", "BestHard" })
            Assert.Equal("Best: 00:00:00", Find<Text>(label).text);
        Do("click PlayButton", "run 1");
        // One second after Play the main panel is out at x 5 and the select panel is still at -5.
        Assert.Equal(5f, At("MainPanel").x, 2);
        Assert.Equal(-5f, At("SelectPanel").x, 2);
        Do("run 1.1");
        Assert.Equal(0f, At("SelectPanel").x, 2);
        Do("click BackButton", "run 2.1");
        Assert.Equal(-5f, At("SelectPanel").x, 2);
        Assert.Equal(0f, At("MainPanel").x, 2);
    }

    [Fact]
    public void CarouselMovesBySwipeOrArrowRestsHalfASecondAndLocksTheLevelsForOne()
    {
        ToMenu();
        Do("click PlayButton", "run 2.1");
        // The second swipe falls 0.05 s after the first, inside the rest, so only one step is
        // expected.
        Do("swipe 900 500 -20 0 1", "run 0.05", "swipe 900 500 -20 0 1", "run 0.3");
        Assert.Equal(0f, At("Levels").x, 2);
        Assert.False(Find<Button>("EasyButton").interactable);
        Do("run 0.8", "press LeftArrow", "run 0.6");
        Assert.Equal(-2f, At("Levels").x, 2);
        Assert.False(Find<Button>("HardButton").interactable);
        // The lock outlasts the rest: the button is still off 0.6 s after the arrow and on again
        // by 1.1 s.
        Do("run 0.5");
        Assert.True(Find<Button>("HardButton").interactable);
        Do("press LeftArrow", "run 0.6", "press RightArrow", "run 0.6");
        Assert.Equal(0f, At("Levels").x, 2);
        Do("swipe 900 500 20 0 1", "run 1.1");
        Assert.Equal(2f, At("Levels").x, 2);
    }

    [Fact]
    public void LevelButtonSetsTheDifficultyAndLoadsGameplayAfterTheFade()
    {
        ToMenu();
        Do("click PlayButton", "run 2.1", "click HardButton", "run 0.3");
        Assert.Equal((int)Difficulty.HARD, GameManager.Instance.gameDifficulty);
        // The difficulty is set at once, but the scene changes only after the fade.
        Assert.Equal("menu", Engine.scene);
        Do("run 0.3");
        Assert.Equal("gameplay", Engine.scene);
    }

    [Fact]
    public void EscapeOnTheMainPanelQuitsAfterOneFadeButNotOnTheSelectPanel()
    {
        ToMenu();
        Do("click PlayButton", "run 2.1", "press Escape", "run 1");
        // Escape is ignored while the select panel shows.
        Assert.False(Engine.quit);
        Do("click BackButton", "run 2.1", "press Escape", "run 0.4");
        Assert.False(Engine.quit);
        Assert.InRange(Alpha("Fade"), 0.7f, 0.95f);
        Do("run 0.2");
        Assert.True(Engine.quit);
        Assert.Equal("quit", printed[^1]);
    }

    [Fact]
    public void GameManagerKeepsBestTimesInMemoryUntilSavedAndLoadsThemOnTheNextStart()
    {
        GameManager game = GameManager.Instance;
        game.gameDifficulty = (int)Difficulty.NORMAL;
        // SetTime returns true only when the new time beats the kept one, so 90 after 80 is
        // refused.
        Assert.True(game.SetTime(Difficulty.NORMAL, 80f));
        Assert.False(game.SetTime(Difficulty.NORMAL, 90f));
        Assert.True(game.SetTime(Difficulty.NORMAL, 75.256f));
        Assert.Equal(75.256f, game.GetTime());
        // The preference stays at its default 0 until CallSaveData runs, and Restart then builds a
        // new GameManager that reads it back.
        Assert.Equal(0f, PlayerPrefs.GetFloat("bestTimes_NORMAL"));
        game.CallSaveData();
        Restart();
        ToMenu();
        Assert.Equal("Best: 01:15:26", Find<Text>("BestNormal").text);
        Assert.Equal("Best: 00:00:00", Find<Text>("BestEasy").text);
    }

    /// <summary>
    /// Rows are seconds, show fraction, fraction digits, cap minutes and the expected text; 75.256
    /// s with two digits reads 01 minute, 15 seconds and 26 hundredths.
    /// </summary>
    [Theory]
    [InlineData(0f, true, 2f, false, "00:00:00")]
    [InlineData(-3f, false, 2f, false, "00:00")]
    [InlineData(75.256f, true, 2f, false, "01:15:26")]
    [InlineData(75.05f, true, 1f, false, "01:15:5")]
    [InlineData(75.995f, true, 2f, false, "01:15:00")]
    [InlineData(3700f, true, 2f, false, "01:40:00")]
    [InlineData(660f, true, 2f, true, "09:00:00")]
    [InlineData(75.256f, false, 2f, false, "01:15")]
    public void FormatTimeRules(float seconds, bool fraction, float decimals, bool capMinutes, string shown)
    {
        Assert.Equal(shown, GameManager.Instance.FormatTime(seconds, fraction, decimals, capMinutes));
    }
}
