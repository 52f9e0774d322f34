/*
 * MonoBehaviour exposing a serialized text prefab field and a public SetText method.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollingText : MonoBehaviour
{
	[SerializeField]
	private GameObject textPrefab;

	public void SetText(string text)
	{
	}
}
