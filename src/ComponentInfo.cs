using UnityEngine;

/// <summary>
/// Fixed data of one blend component or finished product: its specification or properties, price
/// and specific gravity.
/// </summary>
[System.Serializable]
public class ComponentInfo
{
    public ComponentInfo(ComponentType type, float specificGravity, float pricePerBbl, AttributeInfo attributes)
    {
        Type = type;
        SpecificGravity = specificGravity;
        PricePerBbl = pricePerBbl;
        Attributes = attributes;
    }

    public ComponentType Type { get; private set; }
    public string Name => Localization.GetText(Type.ToString());
    public AttributeInfo Attributes { get; private set; }
    public float PricePerBbl { get; private set; }
    public float SpecificGravity { get; private set; }
}
