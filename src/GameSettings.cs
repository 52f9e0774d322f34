using UnityEngine;

/// <summary>
/// The scenario table, shipped in code as Localization ships its texts, and the player's settings
/// kept with PlayerPrefs.
/// </summary>
public class GameSettings
{
    // One table of components serves all scenarios: specific gravity, price per bbl, then AKI, RVP
    // (kPa), oxygen (wt-%), sulfur (wt-ppm), aromatics, olefins and benzene (vol-%).
    static readonly ComponentInfo Toluene = new ComponentInfo(ComponentType.Toluene, 0.87f, 95.0f, new AttributeInfo(111.0f, 3.4f, 0.0f, 1.0f, 100.0f, 0.0f, 0.5f));
    static readonly ComponentInfo LightStraightRun = new ComponentInfo(ComponentType.LightStraightRun, 0.66f, 55.0f, new AttributeInfo(66.0f, 76.0f, 0.0f, 100.0f, 3.0f, 1.0f, 1.5f));
    static readonly ComponentInfo LightFCC = new ComponentInfo(ComponentType.LightFCC, 0.70f, 65.0f, new AttributeInfo(87.0f, 60.0f, 0.0f, 50.0f, 10.0f, 40.0f, 1.0f));
    static readonly ComponentInfo Isomerate = new ComponentInfo(ComponentType.Isomerate, 0.65f, 72.0f, new AttributeInfo(87.0f, 90.0f, 0.0f, 1.0f, 0.0f, 0.0f, 0.1f));
    static readonly ComponentInfo Ethanol = new ComponentInfo(ComponentType.Ethanol, 0.79f, 80.0f, new AttributeInfo(112.0f, 124.0f, 34.7f, 5.0f, 0.0f, 0.0f, 0.0f));
    static readonly ComponentInfo NButane = new ComponentInfo(ComponentType.NButane, 0.58f, 40.0f, new AttributeInfo(92.0f, 360.0f, 0.0f, 10.0f, 0.0f, 0.0f, 0.0f));
    static readonly ComponentInfo ETBE = new ComponentInfo(ComponentType.ETBE, 0.75f, 90.0f, new AttributeInfo(111.0f, 28.0f, 15.7f, 5.0f, 0.0f, 0.0f, 0.0f));
    static readonly ComponentInfo MTBE = new ComponentInfo(ComponentType.MTBE, 0.74f, 85.0f, new AttributeInfo(110.0f, 55.0f, 18.2f, 5.0f, 0.0f, 0.0f, 0.0f));
    static readonly ComponentInfo Alkylate = new ComponentInfo(ComponentType.Alkylate, 0.70f, 78.0f, new AttributeInfo(94.0f, 30.0f, 0.0f, 10.0f, 0.5f, 0.5f, 0.0f));
    static readonly ComponentInfo FCC = new ComponentInfo(ComponentType.FCC, 0.74f, 68.0f, new AttributeInfo(87.0f, 50.0f, 0.0f, 300.0f, 25.0f, 30.0f, 1.0f));

    // Made after the table above, which its scenarios use.
    public static GameSettings instance = new GameSettings();

    // Each product's figures are what the scenario's reference blend in UnitTest yields, and its
    // price gives that blend the scenario's best profit.
    public ScenarioInfo[] scenarios = new ScenarioInfo[] {
        new ScenarioInfo(ScenarioInfo.ScenarioId.Scenario1, ScenarioInfo.DifficultyLevel.Easy, 60.0f, 20000.0f, 298224.3f,
            Product(ComponentType.UsRegularConventional, 82.90031f, 84.62056f, 53.30858f, 0.0f, 53.66225f, 27.407768f, 16.80937f, 1.0725077f),
            Toluene, LightStraightRun, LightFCC),
        new ScenarioInfo(ScenarioInfo.ScenarioId.Scenario2, ScenarioInfo.DifficultyLevel.Easy, 60.0f, 20000.0f, 394811.3f,
            Product(ComponentType.UsRfgRegular, 91.60374f, 85.63184f, 61.200928f, 0.0f, 35.41026f, 28.307625f, 0.37578195f, 0.7348159f),
            Toluene, LightStraightRun, Isomerate),
        new ScenarioInfo(ScenarioInfo.ScenarioId.Scenario3, ScenarioInfo.DifficultyLevel.Easy, 60.0f, 20000.0f, 341977.8f,
            Product(ComponentType.UsRegularConventional, 85.79709f, 84.38748f, 68.96681f, 0.0f, 51.678883f, 38.535515f, 0.5620725f, 1.0273552f),
            NButane, Toluene, LightStraightRun),
        new ScenarioInfo(ScenarioInfo.ScenarioId.Scenario4, ScenarioInfo.DifficultyLevel.Medium, 50.0f, 20000.0f, 357155.06f,
            Product(ComponentType.UsRfgPremium, 91.46566f, 89.766075f, 59.188316f, 0.0f, 39.745735f, 50.328815f, 0.44397455f, 0.91094625f),
            NButane, Toluene, LightStraightRun, Isomerate),
        new ScenarioInfo(ScenarioInfo.ScenarioId.Scenario5, ScenarioInfo.DifficultyLevel.Medium, 50.0f, 20000.0f, 362648.0f,
            Product(ComponentType.UsRegularConventional, 88.86625f, 85.596924f, 66.87579f, 2.6922414f, 39.815754f, 24.201233f, 0.42131835f, 0.7738362f),
            Ethanol, Toluene, LightStraightRun, Isomerate),
        new ScenarioInfo(ScenarioInfo.ScenarioId.Scenario6, ScenarioInfo.DifficultyLevel.Medium, 50.0f, 20000.0f, 192065.5f,
            Product(ComponentType.UsRegularConventional, 79.94269f, 85.75001f, 84.20352f, 2.6955574f, 20.82557f, 0.5892423f, 0.1964141f, 0.36318693f),
            Ethanol, ETBE, LightStraightRun, Isomerate),
        new ScenarioInfo(ScenarioInfo.ScenarioId.Scenario7, ScenarioInfo.DifficultyLevel.Hard, 45.0f, 20000.0f, 176860.84f,
            Product(ComponentType.UsRfgPremium, 81.93035f, 89.89711f, 59.621155f, 3.1299365f, 41.41231f, 35.225048f, 0.44754183f, 0.84072495f),
            NButane, MTBE, LightStraightRun, Toluene),
        new ScenarioInfo(ScenarioInfo.ScenarioId.Scenario8, ScenarioInfo.DifficultyLevel.Hard, 45.0f, 20000.0f, 184658.22f,
            Product(ComponentType.UsRfgPremium, 83.84565f, 91.29799f, 74.669014f, 2.8062453f, 3.9087641f, 0.13095059f, 0.13095059f, 0.06359279f),
            Ethanol, MTBE, LightStraightRun, Alkylate, Isomerate),
        new ScenarioInfo(ScenarioInfo.ScenarioId.Scenario9, ScenarioInfo.DifficultyLevel.Hard, 45.0f, 20000.0f, 224281.69f,
            Product(ComponentType.UsRfgPremium, 83.30791f, 91.00819f, 63.768494f, 3.1299365f, 40.453354f, 2.062753f, 1.932153f, 0.3320531f),
            MTBE, FCC, LightStraightRun, Alkylate, NButane)
    };

    /// <summary>
    /// Demo mode asks for contact details with the name; global leaderboards send the scores to
    /// Play Games. Both are off until the player turns them on.
    /// </summary>
    public static bool DemoMode => PlayerPrefs.GetInt("DemoMode", 0) == 1;
    public static bool GlobalLeaderboards => PlayerPrefs.GetInt("GlobalLeaderboards", 0) == 1;

    public ScenarioInfo GetScenario(int index)
    {
        return scenarios[index];
    }

    public void EnableDemoMode(bool enable)
    {
        PlayerPrefs.SetInt("DemoMode", enable ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void EnableGlobalLeaderboards(bool enable)
    {
        PlayerPrefs.SetInt("GlobalLeaderboards", enable ? 1 : 0);
        PlayerPrefs.Save();
    }

    static ComponentInfo Product(ComponentType type, float pricePerBbl, float antiKnockingIndex, float rvp_kpa, float oxygen, float sulfur, float aromatics, float olefins, float benzene)
    {
        return new ComponentInfo(type, 0.0f, pricePerBbl, new AttributeInfo(antiKnockingIndex, rvp_kpa, oxygen, sulfur, aromatics, olefins, benzene));
    }
}
