/*
 * Header and value label pair that pushes its strings and colors to two Text components;
 * ExecuteInEditMode with OnValidate applies inspector edits in the editor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[ExecuteInEditMode]
public class ValueText : MonoBehaviour
{
	[SerializeField]
	private Text headerText;

	[SerializeField]
	private Text valueText;

	public UnityEvent onHeaderPress = new UnityEvent();

	public Color headerColor = Color.white;
	public Color valueColor = Color.white;

	public string value = string.Empty;
	public string header = string.Empty;

	private void Start()
	{
		Text[] texts = GetComponentsInChildren<Text>();
		// With two or more child Texts, the first two found replace the serialized references.
		if(texts.Length >= 2)
		{
			headerText = texts[0];
			valueText = texts[1];
		}
	}

	public void UpdateText()
	{
		if (headerText)
		{
			headerText.text = header;
			headerText.color = headerColor;
		}
		if (valueText)
		{
			valueText.text = value;
			valueText.color = valueColor;
		}
	}

	private void OnValidate()
	{
		UpdateText();
	}

	/// <summary>
	/// Forwards a header press to the onHeaderPress listeners.
	/// </summary>
	public void OnHeaderPressed()
	{
		if (onHeaderPress != null)
			onHeaderPress.Invoke();
	}
}
