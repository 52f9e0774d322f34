using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the high-score list; this round's row stands out in yellow.
/// </summary>
public class HighscoreEntry : MonoBehaviour
{
	public Text playerName;
	public Text score;

	public void SetColor(bool hilite)
	{
		Color color = hilite ? ColorPalette.GetColor(ColorId.Yellow) : Color.white;
		playerName.color = color;
		score.color = color;
	}
}
