/*
 * Tracks how much of one component is blended and derives its mass from specific gravity. Each
 * nonzero Add passes its amount to OnChange.
 */
using UnityEngine;


[System.Serializable]
public class BlendingComponent
{
    public delegate void OnChangedDelegate(BlendingComponent comp, float amount);

    public OnChangedDelegate OnChange;

    public BlendingComponent(ComponentInfo info)
    {
        Info = info;
        Blended = 0.0f;
    }

    public float Blended { get; private set; }
    /// <summary>
    /// With SpecificGravity 0.75 and Blended 2, Mass is 0.75 × 159 × 2 = 238.5.
    /// </summary>
    public float Mass => Info.SpecificGravity * 159 * Blended;
    public float Price { get; private set; }
    public ComponentInfo Info { get; private set; }

    public void Add(float amount)
    {
        if (Mathf.Approximately(amount, 0.0f))
            return;

        Blended += amount;

        if (OnChange != null)
        {
            OnChange(this, amount);
        }
    }
}
