/*
 * Holds seven float quality values for a fuel, which are set together through the constructor or
 * SetAttributes and cleared to zero by Reset. The setters are private, so these methods are the
 * only way to change the values after construction.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AttributeInfo
{
    public AttributeInfo(float antiKnockingIndex,
        float rvp_kpa,
        float oxygen,
        float sulfur,
        float aromatics,
        float olefins,
        float benzene)
    {
        SetAttributes(antiKnockingIndex, rvp_kpa, oxygen, sulfur, aromatics, olefins, benzene);
    }

    public float AntiKnockingIndex { get; private set; }
    public float RVP_kpa { get; private set; }
    public float Oxygen { get; private set; }
    public float Sulfur { get; private set; }
    public float Aromatics { get; private set; }
    public float Olefins { get; private set; }
    public float Benzene { get; private set; }

    public void SetAttributes(float antiKnockingIndex,
        float rvp_kpa,
        float oxygen,
        float sulfur,
        float aromatics,
        float olefins,
        float benzene)
    {
        AntiKnockingIndex = antiKnockingIndex;
        RVP_kpa = rvp_kpa;
        Oxygen = oxygen;
        Sulfur = sulfur;
        Aromatics = aromatics;
        Olefins = olefins;
        Benzene = benzene;
    }

    /// <summary>
    /// Zeroes every value. BlendingProduct calls this when nothing is blended, so an empty blend
    /// reads as all zeros instead of keeping the previous blend's figures.
    /// </summary>
    public void Reset()
    {
        AntiKnockingIndex = 0.0f;
        RVP_kpa = 0.0f;
        Oxygen = 0.0f;
        Sulfur = 0.0f;
        Aromatics = 0.0f;
        Olefins = 0.0f;
        Benzene = 0.0f;
    }
}
