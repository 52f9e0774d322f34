/*
 * Computes a product's attributes from an array of BlendingComponent and checks them against the
 * limits in the product's own ComponentInfo. The validity checks read only the stored Attributes,
 * so BlendComponents has to run again after the components change.
 */
using UnityEngine;

[System.Serializable]
public class BlendingProduct
{
    public AttributeInfo Attributes;

    public BlendingProduct(ComponentInfo info)
    {
        Info = info;
        Attributes = new AttributeInfo(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f);
        Blended = 0.0f;
    }

    public ComponentInfo Info { get; private set; }
    public float Blended { get; private set; }

    public void BlendComponents(BlendingComponent[] blendComponents)
    {
        float amount = 0.0f;
        float blendedMass = 0.0f;
        for (int i = 0; i < blendComponents.Length; i++)
        {
            var comp = blendComponents[i];
            amount += comp.Blended;
            blendedMass += comp.Mass;
        }

        Blended = amount;

        // if nothing is blended, reset the attributes
        if (amount <= 0.0f)
        {
            Attributes.Reset();
            return;
        }

        float antiKnockingIndex = 0.0f;
        float rvp_kpa = 0.0f;
        float oxygen = 0.0f;
        float aromatics = 0.0f;
        float olefins = 0.0f;
        float benzene = 0.0f;

        float sulfurMass = 0.0f;

        // Most attributes are averaged by blended amount. For example, 3 units at 90 and 1 unit at
        // 100 give 90·3/4 + 100·1/4 = 92.5.
        for (int i = 0; i < blendComponents.Length; i++)
        {
            var comp = blendComponents[i];
            antiKnockingIndex += comp.Blended * comp.Info.Attributes.AntiKnockingIndex / amount;
            rvp_kpa += comp.Blended * comp.Info.Attributes.RVP_kpa / amount;
            oxygen += comp.Blended * comp.Info.Attributes.Oxygen / amount;
            aromatics += comp.Blended * comp.Info.Attributes.Aromatics / amount;
            olefins += comp.Blended * comp.Info.Attributes.Olefins / amount;
            benzene += comp.Blended * comp.Info.Attributes.Benzene / amount;

            // Sulfur is weighted by mass instead: each component's sulfur is multiplied by its
            // mass and the sum is divided by the total mass. The 1000000 factors scale down here
            // and back up on the next step.
            sulfurMass += comp.Info.Attributes.Sulfur * comp.Mass / 1000000.0f;
        }

        float sulfur = (sulfurMass / blendedMass) * 1000000.0f;
        Attributes.SetAttributes(antiKnockingIndex, rvp_kpa, oxygen, sulfur, aromatics, olefins, benzene);
    }

    /// <summary>
    /// AntiKnockingIndex must meet or exceed the target's value, while the other checks require the
    /// blend to stay at or below the target's RVP, oxygen and sulfur.
    /// </summary>
    public bool IsValidAntiKnockingIndex()
    {
        return Attributes.AntiKnockingIndex >= Info.Attributes.AntiKnockingIndex;
    }

    public bool IsValidRVP_kpa()
    {
        return Attributes.RVP_kpa <= Info.Attributes.RVP_kpa;
    }

    public bool IsValidOxygen()
    {
        return Attributes.Oxygen <= Info.Attributes.Oxygen;
    }

    public bool IsValidSulfur()
    {
        return Attributes.Sulfur <= Info.Attributes.Sulfur;
    }

    public bool AllValid()
    {
        return IsValidAntiKnockingIndex() && IsValidRVP_kpa() && IsValidOxygen() && IsValidSulfur();
    }
}
