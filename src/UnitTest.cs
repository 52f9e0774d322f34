/*
 * Runs regression checks for the blending model. Each test builds a GameData for one scenario and
 * adds a fixed list of components with set amounts. It then compares the product's attributes with
 * the scenario's required attributes, and its profit with a stored expected value. CheckAttributes
 * does the comparing and logging, while RunTests chains the nine tests. GameSettings.instance must
 * be ready before any test runs, because every test reads its scenario from it.
 */
using UnityEngine;

public static class UnitTest {

    /// <summary>
    /// Execute all game tests. Return: true (a test failed) / false (all passed).
    /// </summary>
    public static bool RunTests() {
        // The || operator short-circuits, so the chain stops at the first failing test and later
        // scenarios are neither run nor logged.
        return (
            !TestScenario1() ||
            !TestScenario2() ||
            !TestScenario3() ||
            !TestScenario4() ||
            !TestScenario5() ||
            !TestScenario6() ||
            !TestScenario7() ||
            !TestScenario8() ||
            !TestScenario9()
        );
    }

    /// <summary>
    /// Compare attributes of the final product with the required attributes.
    /// </summary>
    private static bool CheckAttributes(string id, GameData game, float maxProfit) {
        Debug.Log("Running test: " + id);
        // Mismatches accumulate in failInfo instead of returning early, so one run logs every
        // differing attribute of the scenario.
        string failInfo = string.Empty;

        // Mathf.Approximately allows only a tiny relative difference, so the blend must hit each
        // required value almost exactly.
        if(!Mathf.Approximately(game.Product.Info.Attributes.AntiKnockingIndex, game.Product.Attributes.AntiKnockingIndex)) {
            failInfo += " Invalid AntiKnockingIndex " + game.Product.Attributes.AntiKnockingIndex + " != " + game.Product.Info.Attributes.AntiKnockingIndex + ".";
        }

        if(!Mathf.Approximately(game.Product.Info.Attributes.RVP_kpa, game.Product.Attributes.RVP_kpa)) {
            failInfo += " Invalid RVP kpa " + game.Product.Attributes.RVP_kpa + " != " + game.Product.Info.Attributes.RVP_kpa + ".";
        }

        if(!Mathf.Approximately(game.Product.Info.Attributes.Oxygen, game.Product.Attributes.Oxygen)) {
            failInfo += " Invalid Oxygen " + game.Product.Attributes.Oxygen + " != " + game.Product.Info.Attributes.Oxygen + ".";
        }

        if(!Mathf.Approximately(game.Product.Info.Attributes.Sulfur, game.Product.Attributes.Sulfur)) {
            failInfo += " Invalid Sulfur " + game.Product.Attributes.Sulfur + " != " + game.Product.Info.Attributes.Sulfur + ".";
        }

        if(!Mathf.Approximately(game.Product.Info.Attributes.Benzene, game.Product.Attributes.Benzene)) {
            failInfo += " Invalid Benzene " + game.Product.Attributes.Benzene + " != " + game.Product.Info.Attributes.Benzene + ".";
        }
        
        if(!Mathf.Approximately(game.Product.Info.Attributes.Aromatics, game.Product.Attributes.Aromatics)) {
            failInfo += " Invalid Aromatics " + game.Product.Attributes.Aromatics + " != " + game.Product.Info.Attributes.Aromatics + ".";
        }

        if(!Mathf.Approximately(game.Product.Info.Attributes.Olefins, game.Product.Attributes.Olefins)) {
            failInfo += " Invalid Olefins " + game.Product.Attributes.Olefins + " != " + game.Product.Info.Attributes.Olefins + ".";
        }

        // maxProfit is the expected profit for this exact blend, so changing scenario prices or
        // amounts requires updating the constant each test passes.
        if(!Mathf.Approximately(game.Profit, maxProfit)) {
            failInfo += " Invalid Profit " + game.Profit + " != " + maxProfit + ".";
        }

        // Any recorded mismatch fails the test. The warnings use rich-text color tags, which the
        // Unity console renders.
        if(failInfo.Length > 0) {
            Debug.LogWarning("Test: <color=red>Failed</color>");
            Debug.LogWarning(failInfo);
            return false;
        }

        Debug.Log("Test: <color=green>Pass</color>");
        return true;
    }

    private static bool TestScenario1() {
        // Scenarios are fetched by zero-based index, so test N reads scenario N-1, unlike the
        // leaderboard ids, which start at 1.
        GameData game = new GameData(GameSettings.instance.GetScenario(0));
        // Amounts and the expected profit form one fixed solution and must be changed together.
        game.AddComponent(ComponentType.Toluene, 4439.2476f);
        game.AddComponent(ComponentType.LightStraightRun, 7339.5566f);
        game.AddComponent(ComponentType.LightFCC, 8221.196f);
        return CheckAttributes("scenario 1", game, 298224.3f);
    }

    private static bool TestScenario2() {
        GameData game = new GameData(GameSettings.instance.GetScenario(1));
        game.AddComponent(ComponentType.Toluene, 5436.0557f);
        game.AddComponent(ComponentType.LightStraightRun, 7515.639f);
        game.AddComponent(ComponentType.Isomerate, 7048.305f);
        return CheckAttributes("scenario 2", game, 394811.3f);
    }

    private static bool TestScenario3() {
        GameData game = new GameData(GameSettings.instance.GetScenario(2));
        game.AddComponent(ComponentType.NButane, 1388.6904f);
        game.AddComponent(ComponentType.Toluene, 7369.8594f);
        game.AddComponent(ComponentType.LightStraightRun, 11241.45f);
        return CheckAttributes("scenario 3", game, 341977.8f);
    }

    private static bool TestScenario4() {
        GameData game = new GameData(GameSettings.instance.GetScenario(3));
        game.AddComponent(ComponentType.NButane, 1321.1309f);
        game.AddComponent(ComponentType.Toluene, 9799.378f);
        game.AddComponent(ComponentType.LightStraightRun, 8879.491f);
        // Isomerate goes in with amount 0, the same zero-amount case that scenario 8 uses for
        // LightStraightRun.
        game.AddComponent(ComponentType.Isomerate, 0.0f);
        return CheckAttributes("scenario 4", game, 357155.06f);
    }

    private static bool TestScenario5() {
        GameData game = new GameData(GameSettings.instance.GetScenario(4));
        game.AddComponent(ComponentType.Ethanol, 1551.7241f);
        game.AddComponent(ComponentType.Toluene, 4587.4556f);
        game.AddComponent(ComponentType.LightStraightRun, 8426.367f);
        game.AddComponent(ComponentType.Isomerate, 5434.4536f);
        return CheckAttributes("scenario 5", game, 362648.0f);
    }

    private static bool TestScenario6() {
        GameData game = new GameData(GameSettings.instance.GetScenario(5));
        game.AddComponent(ComponentType.Ethanol, 888.5121f);
        game.AddComponent(ComponentType.ETBE, 1470.0497f);
        game.AddComponent(ComponentType.LightStraightRun, 3928.282f);
        game.AddComponent(ComponentType.Isomerate, 13713.156f);
        return CheckAttributes("scenario 6", game, 192065.5f);
    }

    private static bool TestScenario7() {
        GameData game = new GameData(GameSettings.instance.GetScenario(6));
        game.AddComponent(ComponentType.NButane, 833.1874f);
        game.AddComponent(ComponentType.MTBE, 3439.4905f);
        game.AddComponent(ComponentType.LightStraightRun, 8950.837f);
        game.AddComponent(ComponentType.Toluene, 6776.485f);
        return CheckAttributes("scenario 7", game, 176860.84f);
    }

    private static bool TestScenario8() {
        GameData game = new GameData(GameSettings.instance.GetScenario(7));
        game.AddComponent(ComponentType.Ethanol, 1147.5562f);
        game.AddComponent(ComponentType.MTBE, 895.86285f);
        game.AddComponent(ComponentType.LightStraightRun, 0f);
        game.AddComponent(ComponentType.Alkylate, 5238.0234f);
        game.AddComponent(ComponentType.Isomerate, 12718.558f);
        return CheckAttributes("scenario 8", game, 184658.22f);
    }

    private static bool TestScenario9() {
        GameData game = new GameData(GameSettings.instance.GetScenario(8));
        game.AddComponent(ComponentType.MTBE, 3439.4905f);
        game.AddComponent(ComponentType.FCC, 985.6963f);
        game.AddComponent(ComponentType.LightStraightRun, 3770.244f);
        game.AddComponent(ComponentType.Alkylate, 10603.85f);
        game.AddComponent(ComponentType.NButane, 1200.7196f);
        // This is the last link of the RunTests chain, so it runs only when scenarios 1 through 8
        // all pass.
        return CheckAttributes("scenario 9", game, 224281.69f);
    }
}
