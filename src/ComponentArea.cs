using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The label of a silo: the component's name and how much of it is blended.
/// </summary>
public class ComponentArea : MonoBehaviour
{
	[SerializeField]
	private Text header;

	[SerializeField]
	private Text amount;

	public BlendingComponent Component { get; private set; }

	public void SetComponent(BlendingComponent comp)
	{
		Component = comp;
		header.text = comp.Info.Name;
		comp.OnChange += OnComponentChanged;
		UpdateAmount();
	}

	public void SetHeaderColor(Color color)
	{
		header.color = color;
	}

	private void OnComponentChanged(BlendingComponent comp, float change)
	{
		UpdateAmount();
	}

	private void UpdateAmount()
	{
		amount.text = Component.Blended.ToString("0") + " bbl";
	}
}
