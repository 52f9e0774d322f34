/*
 * Colours the attached Text with the colors entry at the ProfitColorType's index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfitColor : MonoBehaviour
{
	[SerializeField] private Color[] colors;

    public void SetColor(ProfitColorType type)
	{
		Text profitText = GetComponent<Text>();
        profitText.color = this.colors[(int)type];
    }
}
