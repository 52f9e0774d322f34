/*
 * Checks the game logic without the screen: the built-in self tests, when GameLogic pours and how
 * it caps the tank, its state changes, and how GameData turns spec and profit into a final score
 * and stars.
 */
using Xunit;

public class CoreTests : SceneTest
{
    [Fact]
    public void SelfTestsPassForAllNineScenarios()
    {
        Assert.False(UnitTest.RunTests());
    }

    [Fact]
    public void GameLogicPoursOnlyDuringAnUnpausedRoundAndNeverPastTheTank()
    {
        Run("click StartButton");
        GameLogic logic = GameLogic.Instance;
        // After StartButton the round starts paused, and a pour while paused adds nothing.
        Assert.True(logic.pauseGame);
        logic.AddComponent(ComponentType.Toluene, 1f);
        Assert.Equal(0f, logic.ActiveGame.Product.Blended);

        Run("click StartGame");
        logic.AddComponent(ComponentType.Toluene, 1f);
        // One call pours its amount times 500 times the frame time, so at a deltaTime of 0.02 an
        // amount of 1 adds 10.
        Assert.Equal(500f * UnityEngine.Time.deltaTime, logic.ActiveGame.Product.Blended);
        // The tank stops at exactly 20000 and the state turns TankFull; a later pour adds nothing.
        logic.AddComponent(ComponentType.LightFCC, 10000f);
        Assert.Equal(GameState.TankFull, logic.activeState);
        Assert.Equal(20000f, logic.ActiveGame.Product.Blended);
        logic.AddComponent(ComponentType.LightFCC, 1f);
        Assert.Equal(20000f, logic.ActiveGame.Product.Blended);
    }

    [Fact]
    public void GameLogicEndsTheRoundAtZeroTimeAndPassesShowAdOnToStart()
    {
        Run("click StartButton", "click StartGame");
        GameLogic logic = GameLogic.Instance;
        logic.ActiveGame.TimeLeft = 0.05f;
        // TimeLeft bottoms out at 0 rather than going negative, and a pour after time is up adds
        // nothing.
        Run("show", "show");
        Assert.Equal(GameState.TimeIsUp, logic.activeState);
        Assert.Equal(0f, logic.ActiveGame.TimeLeft);
        logic.AddComponent(ComponentType.Toluene, 1f);
        Assert.Equal(0f, logic.ActiveGame.Product.Blended);

        logic.ChangeState(GameState.ShowAd);
        Assert.Equal(GameState.Start, logic.activeState);
    }

    [Fact]
    public void FinalScoreAndRatingFollowSpecAndProfit()
    {
        ScenarioInfo scenario = GameSettings.instance.GetScenario(0);
        float[] shares = { 1f, 0.6f, 0.3f }; // a little more toluene keeps the scaled blends in spec
        int[] stars = { 3, 2, 1 };
        for (int i = 0; i < shares.Length; i++)
        {
            var game = new GameData(scenario);
            game.AddComponent(ComponentType.Toluene, 4439.2476f * shares[i] * 1.01f);
            game.AddComponent(ComponentType.LightStraightRun, 7339.5566f * shares[i]);
            game.AddComponent(ComponentType.LightFCC, 8221.196f * shares[i]);
            Assert.Equal(game.Profit, game.FinalScore);
            Assert.Equal(stars[i], game.Rating);
        }

        var outOfSpec = new GameData(scenario);
        outOfSpec.AddComponent(ComponentType.LightStraightRun, 1000f);
        Assert.False(outOfSpec.Product.AllValid());
        // This matches 1000 bbl at the 55.00 price that the info panel shows for Light Straight
        // Run, with no stars.
        Assert.Equal(-55000f, outOfSpec.FinalScore);
        Assert.Equal(0, outOfSpec.Rating);
    }
}
