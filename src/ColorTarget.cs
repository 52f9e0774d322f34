/*
 * Applies one palette color to whichever of Image, Text and ValueText exist on the same
 * GameObject, each time Refresh runs, including on inspector edits in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ColorTarget : MonoBehaviour
{
    public ColorId color;
    Image image;
    Text text;
    ValueText valueText;

    void Start()
    {
        image = GetComponent<Image>();
        text = GetComponent<Text>();
        valueText = GetComponent<ValueText>();
    }

    /// <summary>
    /// If this runs before Start has cached the components, Refresh finds them null and changes
    /// nothing.
    /// </summary>
    private void OnValidate()
    {
        Refresh();
    }

    public void Refresh()
    {
        if (image != null)
            image.color = ColorPalette.GetColor(color);
        if (text != null)
            text.color = ColorPalette.GetColor(color);

        if (valueText != null)
        {
            valueText.headerColor = ColorPalette.GetColor(color);
            valueText.valueColor = ColorPalette.GetColor(color);
        }
    }
}
