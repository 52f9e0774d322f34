/*
 * Start menu view: it starts a game, opens highscores, and steps logic.LevelIndex through
 * GameSettings.instance.scenarios, showing the selected scenario's localized name and difficulty.
 * The exit input quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartView : ViewBase
{
	[SerializeField]
	private Button startButton;

	[SerializeField]
	private Button highscoreButton;

	[SerializeField]
	private Button leftButton;

	[SerializeField]
	private Button rightButton;

	[SerializeField]
	private Text levelName;

	[SerializeField]
	private Text levelDifficulty;

	protected override void Start()
	{
		base.Start();
		startButton.onClick.AddListener(OnStartGame);
		highscoreButton.onClick.AddListener(() =>
			{
				// Button actions take effect only in the Start state, so clicks that arrive after
				// a state change are ignored.
				if (logic.activeState == GameState.Start)
				{
					logic.ChangeState(GameState.Highscore);
				}
			});

		rightButton.onClick.AddListener(OnNextLevel);
		leftButton.onClick.AddListener(OnPreviousLevel);

		UpdateLevelInfo();
	}

	protected override void OnExit()
	{
		Application.Quit();
	}

	private void OnStartGame()
	{
		if (logic.activeState == GameState.Start)
		{
			logic.ChangeState(GameState.InGame);
		}
	}

	private void OnNextLevel()
	{
		logic.LevelIndex += 1;
		// The right button is disabled at the last index: with 3 scenarios, index 2 greys it out.
		if (logic.LevelIndex >= GameSettings.instance.scenarios.Length - 1)
		{
			rightButton.interactable = false;
		}
		AudioPlayer.Play(Sound.ButtonClick, false, 1f, 1f);
		leftButton.interactable = true;
		UpdateLevelInfo();
	}

	private void OnPreviousLevel()
	{
		logic.LevelIndex -= 1;
		// The left button is disabled at index 0; each step re-enables the opposite button.
		if (logic.LevelIndex <= 0)
		{
			leftButton.interactable = false;
		}
		AudioPlayer.Play(Sound.ButtonClick, false, 1f, 1f);
		rightButton.interactable = true;
		UpdateLevelInfo();
	}

	private void UpdateLevelInfo()
	{
		ScenarioInfo scenario = GameSettings.instance.scenarios[logic.LevelIndex];
		// Enum names serve as localization keys.
		levelName.text = Localization.GetText(scenario.Id.ToString());
		levelDifficulty.text = Localization.GetText(scenario.Difficulty.ToString());
	}
}
