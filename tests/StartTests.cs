using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the start screen with text commands passed to Run, and checks the screen text that Run
/// returns.
/// </summary>
public class StartTests : SceneTest
{
    [Fact]
    public void ArrowsStepThroughTheNineScenariosAndStopAtTheEnds()
    {
        // The first scenario has nothing to its left, so the left arrow shows as disabled.
        string screen = Run("show");
        Assert.Contains("LevelName: 1. US Regular Conventional\nLevelDifficulty: EASY\n[LeftButton] (disabled)\n[RightButton]\n", screen);
        // Eight right clicks step from scenario 1 to scenario 9, the last one, where the right
        // arrow disables.
        for (int i = 0; i < 8; i++)
            screen = Run("click RightButton");
        Assert.Contains("LevelName: 9. US RFG Premium\nLevelDifficulty: HARD\n[LeftButton]\n[RightButton] (disabled)\n", screen);
        // One more right click at the end leaves scenario 9 in place.
        Assert.Contains("LevelName: 9. US RFG Premium", Run("click RightButton"));
        // Four left clicks from 9 land on 5, where both arrows are enabled.
        screen = Run("click LeftButton", "click LeftButton", "click LeftButton", "click LeftButton");
        Assert.Contains("LevelName: 5. US Regular Conventional\nLevelDifficulty: MEDIUM\n[LeftButton]\n[RightButton]\n", screen);
    }

    [Fact]
    public void TutorialPagesThroughAndReturnsToTheRound()
    {
        // The tutorial is opened from inside a round, so leaving it must return to the running
        // game.
        string screen = Run("click StartButton", "click TutorialButton");
        Assert.Contains("PageCount: 1 / 3", screen);
        Assert.Contains("TextsObject: Hold a component's button", screen);
        // The Next button must be listed exactly once on the page.
        Assert.Equal(1, Count(screen, "[NextButton]"));
        screen = Run("click NextButton");
        Assert.Contains("PageCount: 2 / 3", screen);
        Assert.DoesNotContain("Hold a component's button", screen);
        // Two more Next clicks go past page 3, close the tutorial and return to the round's
        // StartGame control.
        screen = Run("click NextButton", "click NextButton");
        Assert.Contains("[StartGame]", screen);
        Assert.Equal(GameState.InGame, GameLogic.Instance.activeState);
        // Reopening the tutorial starts again at page 1, and Skip and back each close it as well.
        Assert.Contains("PageCount: 1 / 3", Run("click TutorialButton"));
        Assert.Contains("[StartGame]", Run("click SkipButton"));
        Assert.Contains("[StartGame]", Run("click TutorialButton", "back"));
    }

    [Fact]
    public void BackOnTheStartScreenQuits()
    {
        // After OkButton is clicked, back on the start screen sets the player's Quit flag.
        Run("click OkButton", "back");
        Assert.True(player.Quit);
    }

    [Fact]
    public void MessageWaitsForOkAndAPrivateProfileGetsANotice()
    {
        Run("click OkButton");
        MessageView.ShowMessage("Hello", true);
        Assert.Contains("Label: Hello\n[OkButton]\n", Run("show"));
        Assert.DoesNotContain("Hello", Run("click OkButton"));

        // Global leaderboards plus the private variable make the session restarted as alice count
        // as a private profile.
        GameSettings.instance.EnableGlobalLeaderboards(true);
        Environment.SetEnvironmentVariable("PLAYGAMES_PRIVATE", "yes");
        Restart("alice");
        Run("show");
        // The callback asserts that the score report for board 1 succeeds.
        Leaderboards.ReportScore(1, 5000, sent => Assert.True(sent));
        string screen = Run("click HighscoreButton");
        Assert.Contains("TitleText: HIGH SCORES\n[ContinueButton]\n[ContactsButton]\nLabel: Your points won't show", screen);
        // The box is read now so its position can be checked at later times.
        var box = Get<NotificationView>("NotificationView").box;
        Assert.DoesNotContain("alice", Run("wait 1"));
        // One second in, the box sits near y = -150.
        Assert.InRange(box.anchoredPosition.y, -150f, -149f);
        // At 3.5 seconds in total, the notice text is gone and the box is back above y = -1.
        Assert.DoesNotContain("Your points", Run("wait 2.5"));
        Assert.True(box.anchoredPosition.y > -1f);
    }

    [Fact]
    public void SceneHelpersColourFitAndSpace()
    {
        Run("click StartButton");
        var timeFill = Get<Image>("TimeFill");
        // Refresh is called before color is read, so the check sees the colour the target applies.
        timeFill.GetComponent<ColorTarget>().Refresh();
        Assert.Equal(ColorPalette.GetColor(ColorId.Yellow), timeFill.color);

        Run("click ExitGame");
        var level = Get<Text>("LevelDifficulty");
        level.GetComponent<ColorTarget>().Refresh();
        Assert.Equal(ColorPalette.GetColor(ColorId.Orange), level.color);

        Run("click StartButton", "click TutorialButton", "show");
        var element = Get<LayoutElement>("TutorialImage");
        Assert.Equal(Screen.width, element.minWidth);
        Assert.Equal(Screen.height, element.minHeight);
        // Setting sizeDelta to -40 and redrawing leaves minWidth equal to Screen.width.
        Get<RectTransform>("TutorialImage").sizeDelta = new Vector2(-40f, -40f);
        Run("show");
        Assert.Equal(Screen.width, element.minWidth);

        Run("click SkipButton");
        // The three silos are spaced evenly, with centres at 1/6, 3/6 and 5/6 of the width,
        // compared to 5 decimal places.
        float[] anchors = { 1f / 6, 0.5f, 5f / 6 };
        for (int i = 0; i < 3; i++)
            Assert.Equal(anchors[i], Get<RectTransform>("PhoneSiloPrefab(Clone)#" + (i + 1)).anchorMin.x, 5);
    }
}
