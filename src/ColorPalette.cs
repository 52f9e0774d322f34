/*
 * Maps ColorId values to colors parsed from RRGGBBAA hex strings and keeps them in a static
 * dictionary. GetColor fills the dictionary on first lookup if Init has not run. Init clears the
 * dictionary and refills it, so repeated calls rebuild the same entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ColorPalette
{
    private static Dictionary<ColorId, Color> idToColor = new Dictionary<ColorId, Color>();

    public static void Init()
    {
        idToColor.Clear();
        idToColor[ColorId.Lime] = FromHex("ACE32BFF");
        idToColor[ColorId.Yellow] = FromHex("FFBB24FF");
        idToColor[ColorId.Green] = FromHex("0FFFB3FF");
        idToColor[ColorId.Red] = FromHex("E32B5FFF");
        idToColor[ColorId.Purple] = FromHex("7A5FEDFF");
        idToColor[ColorId.Orange] = FromHex("F27B40FF");

        //lines
        idToColor[ColorId.Line1] = FromHex("00CCEDFF");
        idToColor[ColorId.Line2] = FromHex("D7F7FFFF");
        idToColor[ColorId.Line3] = FromHex("00CCEDFF");
        idToColor[ColorId.Line4] = FromHex("D7F7FFFF");
        idToColor[ColorId.Line5] = FromHex("00CCEDFF");
        idToColor[ColorId.Line6] = FromHex("D7F7FFFF");
    }

    public static Color GetColor(ColorId id)
    {
        if (idToColor.Count == 0)
            Init();

        // An id without an entry throws KeyNotFoundException. GetColor(int) casts its index
        // straight to ColorId.
        return idToColor[id];
    }

    public static Color GetColor(int index)
    {
        return GetColor((ColorId)index);
    }

    /// <summary>
    /// Expects at least eight hex digits, two per channel in red, green, blue, alpha order; a
    /// shorter string throws from Substring.
    /// </summary>
    static Color FromHex(string hex)
    {
        byte r = Byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = Byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = Byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        byte a = Byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);

        return new Color32(r, g, b, a);
    }
}
