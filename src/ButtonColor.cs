using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colours a component button like the silo of the same index.
/// </summary>
public class ButtonColor : MonoBehaviour
{
	public void SetColor(int index)
	{
		GetComponent<Image>().color = ColorPalette.GetColor(index);
	}
}
