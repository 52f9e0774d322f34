/*
 * Shows a product's attribute labels and matching line images. SetProduct walks AKI, RVP, Oxygen,
 * Sulfur and price in that order. It shows a label row only when its value exceeds 0.001, and
 * colors it with the next line color counted from ColorId.Line1. SetLineCount then shows one line
 * image per visible label and refreshes the layout spacers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TopArea : MonoBehaviour
{
	[SerializeField]
	private LayoutSpacer siloSpacer;

	[SerializeField]
	private LayoutSpacer linesSpacer;

	[SerializeField]
	private LayoutSpacer attributeSpacer;

	[SerializeField]
	private Text attributeAKI;
	[SerializeField]
	private Text attributeRVP;
	[SerializeField]
	private Text attributeOxygen;
	[SerializeField]
	private Text attributeSulfur;
	[SerializeField]
	private Text attributePrice;

	[SerializeField]
	private RectTransform linesArea;

	[SerializeField]
	private List<Image> lines = new List<Image>();

	public void SetProduct(BlendingProduct product)
	{
		int lineCount = 0;
		// Colors of shown labels count up from Line1. Example: with AKI 0 and RVP and Oxygen
		// positive, RVP gets Line1 (10) and Oxygen Line2 (11), ending with lineCount 2.
		int colorIndex = (int)ColorId.Line1;

		// The 0.001 threshold treats zero and negative values as absent, and hides the whole
		// parent row.
		if (product.Info.Attributes.AntiKnockingIndex > 0.001f)
		{
			attributeAKI.transform.parent.gameObject.SetActive(true);
			attributeAKI.color = ColorPalette.GetColor(colorIndex + lineCount);

			lineCount++;
		}
		else
		{
			attributeAKI.transform.parent.gameObject.SetActive(false);
		}

		if (product.Info.Attributes.RVP_kpa > 0.001f)
		{
			attributeRVP.transform.parent.gameObject.SetActive(true);
			attributeRVP.color = ColorPalette.GetColor(colorIndex + lineCount);

			lineCount++;
		}
		else
		{
			attributeRVP.transform.parent.gameObject.SetActive(false);
		}

		if (product.Info.Attributes.Oxygen > 0.001f)
		{
			attributeOxygen.transform.parent.gameObject.SetActive(true);
			attributeOxygen.color = ColorPalette.GetColor(colorIndex + lineCount);

			lineCount++;
		}
		else
		{
			attributeOxygen.transform.parent.gameObject.SetActive(false);
		}

		if (product.Info.Attributes.Sulfur > 0.001f)
		{
			attributeSulfur.transform.parent.gameObject.SetActive(true);
			attributeSulfur.color = ColorPalette.GetColor(colorIndex + lineCount);

			lineCount++;
		}
		else
		{
			attributeSulfur.transform.parent.gameObject.SetActive(false);
		}

		if (product.Info.PricePerBbl > 0.001f)
		{
			attributePrice.transform.parent.gameObject.SetActive(true);
			attributePrice.color = ColorPalette.GetColor(colorIndex + lineCount);

			lineCount++;
		}
		else
		{
			attributePrice.transform.parent.gameObject.SetActive(false);
		}

		// Refreshed after the visibility changes so that spacing matches the rows now shown.
		attributeSpacer.UpdateLayout();

		SetLineCount(lineCount);
	}

	private void SetLineCount(int count)
	{
		// Labels beyond the number of images are dropped: 5 labels with 4 images show 4 lines.
		int lineCount = Mathf.Clamp(count, 0, lines.Count);

		foreach (Image image in lines)
			image.gameObject.SetActive(false);

		for (int i = 0; i < lineCount; ++i)
			lines[i].gameObject.SetActive(true);

		// The silo spacer is updated before its horizontalRange is read below.
		linesSpacer.UpdateLayout();
		siloSpacer.UpdateLayout();

		linesArea.anchorMax = new Vector2(siloSpacer.horizontalRange.y, linesArea.anchorMax.y);
		linesArea.anchoredPosition = new Vector2(0, 0);
	}
}
