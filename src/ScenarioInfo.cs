using UnityEngine;

/// <summary>
/// One playable scenario: the product to make, the components at hand, the tank size, the time
/// limit and the best profit the reference blend reaches.
/// </summary>
[System.Serializable]
public class ScenarioInfo
{
    /// <summary>
    /// One-based, since leaderboard id arrays are indexed by the number with slot 0 left empty.
    /// </summary>
    public enum ScenarioId
    {
        Scenario1 = 1,
        Scenario2 = 2,
        Scenario3 = 3,
        Scenario4 = 4,
        Scenario5 = 5,
        Scenario6 = 6,
        Scenario7 = 7,
        Scenario8 = 8,
        Scenario9 = 9
    }

    public enum DifficultyLevel
    {
        Easy,
        Medium,
        Hard
    }

    public ScenarioInfo(ScenarioId id, DifficultyLevel difficulty, float time, float maxBlend, float maxProfit, ComponentInfo product, params ComponentInfo[] components)
    {
        Id = id;
        Difficulty = difficulty;
        Time = time;
        MaxBlend = maxBlend;
        MaxProfit = maxProfit;
        Product = product;
        Components = components;
    }

    public ScenarioId Id { get; private set; }
    public DifficultyLevel Difficulty { get; private set; }
    public float Time { get; private set; }
    public float MaxBlend { get; private set; }
    public float MaxProfit { get; private set; }
    public ComponentInfo Product { get; private set; }
    public ComponentInfo[] Components { get; private set; }
}
