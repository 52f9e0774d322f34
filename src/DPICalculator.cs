using UnityEngine;

/// <summary>
/// Tells phones from tablets by the screen's diagonal in inches.
/// </summary>
public static class DPICalculator
{
    private const float LargeDiagonalInches = 7.0f;

    public static PhysicalScreenSize ScreenSize
    {
        get
        {
            if (Screen.dpi <= 0.0f)
                return PhysicalScreenSize.Unknown;

            float width = Screen.width / Screen.dpi;
            float height = Screen.height / Screen.dpi;
            float diagonal = (float)System.Math.Sqrt(width * width + height * height);
            return diagonal >= LargeDiagonalInches ? PhysicalScreenSize.Large : PhysicalScreenSize.Small;
        }
    }
}
