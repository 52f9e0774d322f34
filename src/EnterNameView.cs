using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks for the player's name, and in demo mode for contact details too; OK and back return to the
/// results, which rename this round's entry.
/// </summary>
public class EnterNameView : ViewBase
{
	public InputField nameInput;
	public InputField emailInput;
	public InputField phoneInput;
	public InputField companyInput;

	[SerializeField]
	private Button okButton;

	protected override void Start()
	{
		base.Start();
		okButton.onClick.AddListener(OnExit);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		emailInput.gameObject.SetActive(GameSettings.DemoMode);
		phoneInput.gameObject.SetActive(GameSettings.DemoMode);
		companyInput.gameObject.SetActive(GameSettings.DemoMode);
	}

	protected override void OnExit()
	{
		if (logic.activeState == GameState.NameInput)
		{
			logic.ChangeState(GameState.Results);
		}
	}

	public void DoReset()
	{
		nameInput.text = ScoreView.DefaultName;
		emailInput.text = string.Empty;
		phoneInput.text = string.Empty;
		companyInput.text = string.Empty;
	}
}
