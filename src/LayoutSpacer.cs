/*
 * Spreads the listed RectTransforms evenly along one axis by setting their anchors in the parent's
 * normalised 0–1 space, and records the lowest and highest anchor used. Callers fill elements and
 * then call UpdateLayout; inactive elements are skipped and take no slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LayoutSpacer : MonoBehaviour
{
	public enum Orientation { Horizontal, Vertical }

	public Orientation orientation;

	public float leftPadding;
	public float rightPadding;
	public float topPadding;
	public float bottomPadding;

	public Vector2 horizontalRange = Vector2.zero;
	public Vector2 verticalRange = Vector2.zero;

	public List<RectTransform> elements = new List<RectTransform>();

    public void UpdateLayout()
    {
        if (this.elements.Count == 0)
        {
            return;
        }

        if (this.orientation == Orientation.Horizontal)
        {
            this.UpdateHorizontal();
        }
        else
        {
            this.UpdateVertical();
        }
    }

    private int GetCount()
    {
        int count = 0;

        foreach (RectTransform element in this.elements)
        {
            if (element.gameObject.activeSelf)
                count++;
        }

        return count;
    }

    private void UpdateHorizontal()
	{
        int count = GetCount();

        if (count == 0)
        {
            return;
        }

        // Paddings are fractions of the parent. Each active element gets an equal slot and sits at
        // its centre; e.g. paddings of 0.1 with 4 elements give slots of 0.2 and anchors at 0.2,
        // 0.4, 0.6 and 0.8.
        float sizeRange = 1.0f - leftPadding - rightPadding;
        float elementSizeRange = sizeRange / count;
        float elementRangeStart = leftPadding + elementSizeRange * 0.5f;

        // The range starts inverted so the first element sets both ends; afterwards x holds the
        // minimum anchor and y the maximum.
        this.horizontalRange.x = 1.0f;
        this.horizontalRange.y = 0.0f;

        int c = 0;

        for (int i = 0; i < this.elements.Count; ++i)
        {
            RectTransform element = this.elements[i];

            if (!element.gameObject.activeSelf)
                continue;

            float val = elementRangeStart + (elementSizeRange * c);
            element.anchorMin = new Vector2(val, element.anchorMin.y);
            element.anchorMax = new Vector2(val, element.anchorMax.y);

			// A zero offset places the element exactly on its anchor point.
			element.anchoredPosition = new Vector2(0, 0);

			this.horizontalRange.x = Mathf.Min(this.horizontalRange.x, val);
			this.horizontalRange.y = Mathf.Max(this.horizontalRange.y, val);

			c++;
        }
    }

    private void UpdateVertical()
    {
        int count = GetCount();

        if (count == 0)
        {
            return;
        }

        float sizeRange = 1.0f - topPadding - bottomPadding;
		float elementSizeRange = sizeRange / count;
		float elementRangeStart = topPadding + elementSizeRange * 0.5f;

		this.verticalRange.x = 1.0f;
		this.verticalRange.y = 0.0f;

		int c = 0;

        for (int i = 0; i < this.elements.Count; ++i)
        {
            RectTransform element = this.elements[i];

            if (!element.gameObject.activeSelf)
                continue;

            // Vertical positions are taken from the top, so the first element is the highest; e.g.
            // a first slot centre of 0.2 becomes an anchor of 0.8.
            float val = 1.0f - (elementRangeStart + (elementSizeRange * c));
            element.anchorMin = new Vector2(element.anchorMin.x, val);
            element.anchorMax = new Vector2(element.anchorMax.x, val);

			element.anchoredPosition = new Vector2(0, 0);

			this.verticalRange.x = Mathf.Min(this.verticalRange.x, val);
			this.verticalRange.y = Mathf.Max(this.verticalRange.y, val);

			c++;
        }
    }
}
