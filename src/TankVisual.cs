using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The product tank: its liquid level and one inflow stream per component.
/// </summary>
public class TankVisual : MonoBehaviour
{
	[SerializeField]
	private Image liquid;

	[SerializeField]
	private GameObject[] streams;

	private int partCount;

	public float LiquidLevel
	{
		get { return liquid.fillAmount; }
		set { liquid.fillAmount = value; }
	}

	/// <summary>
	/// How many streams are in use; setting it hides every stream until a component pours.
	/// </summary>
	public int PartCount
	{
		get { return partCount; }
		set
		{
			partCount = value;
			for (int i = 0; i < streams.Length; ++i)
			{
				streams[i].SetActive(false);
			}
		}
	}

	public void EnableLiquid(int index, bool on)
	{
		if (index < partCount && index < streams.Length)
		{
			streams[index].SetActive(on);
		}
	}
}
