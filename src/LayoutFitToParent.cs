/*
 * Keeps this object's LayoutElement minimum width and height equal to its parent RectTransform's
 * size, checked every frame even in edit mode but written only when the parent rect changes.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LayoutFitToParent : MonoBehaviour
{
	private LayoutElement element;
	private RectTransform parent;
	private Rect lastRect = Rect.zero;

	private void Start()
	{
		this.parent = transform.parent as RectTransform;
		this.element = GetComponent<LayoutElement>();
	}

	private void Update()
	{
		if (this.parent && this.parent.rect != lastRect)
		{
			UpdateSize();
		}
	}

	private void UpdateSize()
	{
		if (!this.parent || !this.element)
		{
			return;
		}

		element.minWidth = this.parent.rect.width;
		element.minHeight = this.parent.rect.height;
		this.lastRect = parent.rect;
	}
}
