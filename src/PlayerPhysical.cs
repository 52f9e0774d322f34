/*
 * Declares three enums; ScoreView picks a ProfitColorType by the sign of a score.
 */
using UnityEngine;

public enum ScreenAspectRatio
{
    Unknown,
    Aspect16x9,
    Aspect4x3,
    Aspect5x4
}

public enum PhysicalScreenSize
{
    Unknown,
    Small,
    Large
}

public enum ProfitColorType
{
    Positive,
    Negative
}
