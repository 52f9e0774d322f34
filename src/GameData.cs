using UnityEngine;

/// <summary>
/// One round of a scenario: the components blended so far, the product they make, the money and
/// the time left.
/// </summary>
public class GameData
{
    public GameData(ScenarioInfo scenario)
    {
        Scenario = scenario;
        Components = new BlendingComponent[scenario.Components.Length];
        for (int i = 0; i < Components.Length; i++)
        {
            Components[i] = new BlendingComponent(scenario.Components[i]);
        }
        Product = new BlendingProduct(scenario.Product);
        TimeLeft = scenario.Time;
    }

    public ScenarioInfo Scenario { get; private set; }
    public BlendingComponent[] Components { get; private set; }
    public BlendingProduct Product { get; private set; }
    public float TimeLeft { get; set; }

    public float Expenses
    {
        get
        {
            float expenses = 0.0f;
            for (int i = 0; i < Components.Length; i++)
            {
                expenses += Components[i].Blended * Components[i].Info.PricePerBbl;
            }
            return expenses;
        }
    }

    public float Profit => Product.Blended * Product.Info.PricePerBbl - Expenses;

    /// <summary>
    /// A product out of spec sells for nothing, so the score is then the expenses as a loss.
    /// </summary>
    public float FinalScore => Product.AllValid() ? Profit : -Expenses;

    /// <summary>
    /// Stars: none without a profit, two from half of the scenario's best profit, three from nine
    /// tenths of it.
    /// </summary>
    public int Rating
    {
        get
        {
            float score = FinalScore;
            if (score <= 0.0f)
                return 0;
            if (score >= Scenario.MaxProfit * 0.9f)
                return 3;
            if (score >= Scenario.MaxProfit * 0.5f)
                return 2;
            return 1;
        }
    }

    public void AddComponent(ComponentType type, float amount)
    {
        Components[GetComponentIndex(type)].Add(amount);
        Product.BlendComponents(Components);
    }

    public int GetComponentIndex(BlendingComponent component)
    {
        return System.Array.IndexOf(Components, component);
    }

    public int GetComponentIndex(ComponentType type)
    {
        for (int i = 0; i < Components.Length; i++)
        {
            if (Components[i].Info.Type == type)
                return i;
        }
        return -1;
    }

    public ComponentType GetComponentType(int index)
    {
        return Components[index].Info.Type;
    }
}
