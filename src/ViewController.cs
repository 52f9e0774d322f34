/*
 * Switches screens by game state. Awake sets English and maps every GameState to a view, with
 * several states sharing one view. Each state change deactivates all views and activates the
 * mapped one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ViewController : MonoBehaviour
{
	public GameLogic logic;
	public GameObject startView;
	public GameObject ingameView;
	public GameObject resultView;
	public GameObject inputNameView;
	public GameObject adView;
	public GameObject tutorialView;

	private Dictionary<GameState, GameObject> stateToView;

	private void Awake()
	{
		Localization.SetLanguage(Localization.Language.EN);

		stateToView = new Dictionary<GameState, GameObject>() {
			{GameState.Start, startView},
			{GameState.InGame, ingameView},
			{GameState.TankFull, ingameView},
			{GameState.TimeIsUp, ingameView},
			{GameState.Results, resultView},
			{GameState.Highscore, resultView},
			{GameState.NameInput, inputNameView},
			{GameState.ShowAd, adView},
			{GameState.Tutorial, tutorialView}
		};

		logic.OnStateChange.AddListener(() =>
			{
				// Because all views are deactivated first, a view shared by two states, such as
				// resultView for Results and Highscore, goes through OnDisable and OnEnable again.
				foreach (GameObject view in stateToView.Values)
				{
					view.SetActive(false);
				}

				stateToView[logic.activeState].SetActive(true);
			});
	}
}
