/*
 * Drives the blending game through typed commands such as click, press, release and wait, and
 * checks the returned screen text together with AudioPlayer and GameLogic state. Each test starts
 * a fresh game and data folder, and later Run calls in one test continue the same game.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BlendingTests : SceneTest
{
    /// <summary>
    /// Count matches whole lines, so exactly three silo clones must be shown; this round follows a
    /// RightButton click, and its product is US RFG REGULAR.
    /// </summary>
    [Fact]
    public void StartBuildsThePausedBlendingScreenForTheScenario()
    {
        string screen = Run("click OkButton", "click RightButton", "click StartButton");
        Assert.Equal(3, Count(screen, "[PhoneSiloPrefab(Clone)]"));
        Assert.Contains("Header: Isomerate (#0FFFB3)\nAmount: 0 bbl\n", screen);
        Assert.Contains("ProductName: US RFG REGULAR", screen);
        // These lines must be adjacent, so the AKI target, the RVP block with its unpoured 0.00 in
        // green, and the RVP target must come in this order.
        Assert.Contains("AkiTarget: > 85.63\n[RvpValue]\nHeaderText: RVP\nValueText: 0.00 (green)\nRvpTarget: < 61.20\n[SulfurValue]", screen);
        Assert.DoesNotContain("OxygenTarget", screen);
        Assert.Contains("AttributeAKI: AKI (#00CCED)", screen);
        Assert.Contains("[StartGame]\n[TutorialButton]\n", screen);

        screen = Run("click StartGame");
        Assert.DoesNotContain("[StartGame]", screen);
        Assert.Equal(3, Count(screen, "[ButtonPrefab(Clone)]"));
    }

    [Fact]
    public void HoldingAButtonPoursUntilReleasedAndTheValuesFollow()
    {
        // The "#2" suffix picks the second button clone, and only the first digit of the amount
        // after one second is checked.
        string screen = Run("click StartButton", "click StartGame", "press ButtonPrefab(Clone)#2", "wait 1");
        Assert.True(AudioPlayer.IsPlaying(Sound.Liquid));
        Assert.Contains("Header: Light Straight Run (#FFBB24)\nAmount: 4", screen);
        Assert.Contains("ValueText: 66.00 (red)", screen);
        Assert.Contains("ProfitText: Out of Spec! (red)", screen);
        Assert.Contains("<Streams>", screen);
        Run("release ButtonPrefab(Clone)#2", "wait 0.5");
        Assert.False(AudioPlayer.IsPlaying(Sound.Liquid));
        // Blended is unchanged a second after it is read, which shows that releasing the button
        // stopped the pour.
        float poured = GameLogic.Instance.ActiveGame.Product.Blended;
        Run("wait 1");
        Assert.Equal(poured, GameLogic.Instance.ActiveGame.Product.Blended);

        Run("press ButtonPrefab(Clone)#1");
        // Polls every 0.25 s, for 5 s at most, until the out-of-spec text is gone.
        for (int i = 0; i < 20 && screen.Contains("Out of Spec!"); i++)
            screen = Run("wait 0.25");
        Assert.True(AudioPlayer.IsPlaying(Sound.Success));
        Assert.Contains("ProfitText:  $", screen);
        Assert.Contains("[AkiValue]\nHeaderText: AKI\nValueText: 8", screen);
        Assert.DoesNotContain("(red)", screen);
    }

    [Fact]
    public void CountdownWarnsThenTimesUpAndShowsTheResults()
    {
        // At 49.5 s in, the display shows 10 seconds left and 17% of the bar; 10.5 s more brings
        // TIME'S UP, and the results follow 3 s after that.
        string screen = Run("click StartButton", "click StartGame", "wait 49.5");
        Assert.Contains("TimeLeft: 10\nTimeFill: 17%\n", screen);
        Assert.True(AudioPlayer.IsPlaying(Sound.TimeLimit));
        Assert.Contains("EndDialog: TIME'S UP", Run("wait 10.5"));
        Assert.Equal(GameState.TimeIsUp, GameLogic.Instance.activeState);
        Assert.Contains("TitleText: GREAT", Run("wait 3"));
        Assert.Equal(GameState.Results, GameLogic.Instance.activeState);
    }

    [Fact]
    public void FullTankEndsTheRoundThenShowsTheResults()
    {
        string screen = FillTank(1, 2);
        Assert.Contains("Liquid: 100%", screen);
        Assert.Contains("EndDialog: TANK FULL!", screen);
        Assert.Equal(20000f, GameLogic.Instance.ActiveGame.Product.Blended);
        Assert.Contains("TitleText: GREAT SUCCESS", Run("wait 3"));
    }

    [Fact]
    public void LeavingCancelsTheMoveToTheResultsAndBackFirstClosesTheInfoPanel()
    {
        // Waiting 5 s, past the 3 s after which the results appear, shows that ExitGame cancelled
        // that move.
        FillTank(1, 2, 3);
        string screen = Run("click ExitGame", "wait 5");
        Assert.Equal(GameState.Start, GameLogic.Instance.activeState);
        Assert.Contains("[StartButton]", screen);

        screen = Run("click StartButton", "click PhoneSiloPrefab(Clone)#1");
        Assert.Contains("[Exit]", screen);
        // The first back closes only the info panel; the second leaves the round for Start.
        screen = Run("back");
        Assert.DoesNotContain("[Exit]", screen);
        Assert.Equal(GameState.InGame, GameLogic.Instance.activeState);
        Run("back");
        Assert.Equal(GameState.Start, GameLogic.Instance.activeState);
    }

    [Fact]
    public void InfoPanelShowsTheComponentThenCyclesTheProductsAttributes()
    {
        string screen = Run("click StartButton", "click PhoneSiloPrefab(Clone)#2");
        Assert.Contains("Header: Light Straight Run (#FFBB24)\nInfoText: Gasoline product taken directly", screen);
        Assert.Contains("HeaderText: Price\nValueText: 55.00", screen);
        Assert.DoesNotContain("[LeftButton]", screen);

        screen = Run("click AkiValue");
        Assert.Contains("Header: Anti-Knocking Index (AKI)", screen);
        Assert.Contains("InfoText: Average of RON and MON", screen);
        // RightButton wraps from Sulfur to AKI, and LeftButton wraps from AKI to Sulfur.
        Assert.Contains("Header: RVP (kPa)", Run("click RightButton"));
        Assert.Contains("Header: Sulfur (wt-ppm)", Run("click RightButton"));
        Assert.Contains("Header: Anti-Knocking Index (AKI)", Run("click RightButton"));
        Assert.Contains("Header: Sulfur (wt-ppm)", Run("click LeftButton"));

        Assert.Contains("Header: Light Straight Run", Run("click Exit"));
        Assert.DoesNotContain("[Exit]", Run("click Exit"));
    }
}
