/*
 * Single message box reached through static calls. Awake stores the instance, moves it above its
 * siblings and hides it. ShowMessage sets the text and the OK button's visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageView : MonoBehaviour
{
	public Text label;
	public Button okButton;

	private static MessageView instance = null;

	private void Awake()
	{
		instance = this;
		transform.SetAsLastSibling();
		gameObject.SetActive(false);
		okButton.onClick.AddListener(() => { Hide(); });
	}

	public static void ShowMessage(string message, bool showOK)
	{
		instance.label.text = message;
		instance.okButton.gameObject.SetActive(showOK);
		instance.gameObject.SetActive(true);
	}

	public static void Hide()
	{
		instance.gameObject.SetActive(false);
	}
}
