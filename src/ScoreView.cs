/*
 * Runs the results and highscore screen in response to the game's state changes. Awake builds and
 * loads one local ScoreList per scenario and subscribes OnStateChanged, which keeps running while
 * the view is hidden. With global leaderboards, entering InGame preloads the scenario's board to
 * learn the player's best. At TankFull or TimeIsUp the final score is submitted only if it beats
 * that best or the preload failed; otherwise the preloaded page is shown. On Results,
 * HandleGameResults stores the score locally, shows it and schedules the rating stars. List rows
 * live in highscoreEntries, and every rebuild destroys the old ones first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.SocialPlatforms;

public class ScoreView : ViewBase
{
	[SerializeField]
	private ContactsView contactsView;

	[SerializeField]
	private Text levelName;

	public EnterNameView enterNameView;
	public HighscoreEntry highscoreEntryPrefab;
	public Transform highscoreList;
	public Text titleText;
	public GameObject scoreContainer;
	public Text scoreText;

	[SerializeField]
	private GameObject ratingArea;
	[SerializeField]
	private GameObject[] ratingIcons;

	public Button renameButton;
	public Button continueButton;

	[SerializeField]
	private Button contactsButton;

	/// <summary>
	/// One ScoreList per ScenarioId, filled in Awake; while this is empty, GetActiveScenario
	/// returns null.
	/// </summary>
	public Dictionary<ScenarioInfo.ScenarioId, ScoreList> scenarioToScoreList = new Dictionary<ScenarioInfo.ScenarioId, ScoreList>();
	/// <summary>
	/// Row objects under highscoreList; every rebuild destroys each listed object before adding new
	/// rows.
	/// </summary>
	private List<GameObject> highscoreEntries = new List<GameObject>();
	public const string DefaultName = "Player";

	/// <summary>
	/// Set on InGame and cleared once Results is handled, so returning to Results after a rename
	/// does not replay the rating.
	/// </summary>
	private bool ratingEnabled = true;
	/// <summary>
	/// True only when the latest state is Results; OnContinue then goes to ShowAd instead of Start.
	/// </summary>
	private bool afterGame = true;
	/// <summary>
	/// Index that AddScore returned for this game's local entry, or -1 for none; a value of 0 or
	/// more highlights that row and is fed back into the next AddScore call.
	/// </summary>
	private int currentHighscorePosition = -1;

	/// <summary>
	/// Page and own rank from the InGame preload, reused at game end when no submission is needed.
	/// </summary>
	private ScoreEntry[] highscores;
	private int playerRank;
	/// <summary>
	/// Best known global score; if the preload fails, lbLoadFailed is set so the score is submitted
	/// anyway.
	/// </summary>
	private float playerBestScore;
	private bool lbLoadFailed;
	/// <summary>
	/// Set when a submission fails while neither Results nor Highscore is active; OnEnable shows
	/// the error and clears the flag.
	/// </summary>
	private bool scoreSubmitFailed;

	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Awake runs before Start sets logic, so the listener is added through the Logic property; it
	/// is never removed.
	/// </summary>
	private void Awake()
	{
		Logic.OnStateChange.AddListener(OnStateChanged);

		// Every ScenarioId gets a list, so the lookup by Id in GetActiveScoreList always finds an
		// entry.
		foreach (ScenarioInfo.ScenarioId scenarioId in Enum.GetValues(typeof(ScenarioInfo.ScenarioId)))
		{
			scenarioToScoreList[scenarioId] = new ScoreList(scenarioId);
			scenarioToScoreList[scenarioId].LoadScoreList();
		}

		enterNameView.nameInput.text = DefaultName;

		renameButton.onClick.AddListener(() =>
		{
			if (logic.activeState == GameState.Results)
			{
				logic.ChangeState(GameState.NameInput);
			}
		});

		continueButton.onClick.AddListener(OnContinue);
		contactsButton.onClick.AddListener(() => contactsView.gameObject.SetActive(true));
		// Closing the contacts view rebuilds the highscore list.
		contactsView.OnExit += RefreshHighScoreList;
	}

	/// <summary>
	/// The exit input closes the contacts overlay first when it is open, and otherwise acts like
	/// Continue.
	/// </summary>
	protected override void OnExit()
	{
		if (contactsView.gameObject.activeSelf)
			contactsView.Close();
		else
			OnContinue();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		titleText.text = Localization.GetText("HighScores");

		if (GameSettings.GlobalLeaderboards && scoreSubmitFailed)
		{
			MessageView.ShowMessage("Error occurred while trying to submit score to\nglobal leaderboards.\nCheck internet connection and try again.", true);
			scoreSubmitFailed = false;
		}
	}

	private void OnContinue()
	{
		// Drops the 15-second refresh that ReportGlobalScore may have scheduled, so it cannot fire
		// after the view is left.
		CancelInvoke("RefreshHighScoreList");
		if (logic.activeState == GameState.Results || logic.activeState == GameState.Highscore)
		{
			// Reset so that the next game's result is not taken for a replay.
			currentHighscorePosition = -1;
		}

		enterNameView.nameInput.text = DefaultName;

		if (afterGame)
		{
			logic.ChangeState(GameState.ShowAd);
		}
		else
		{
			logic.ChangeState(GameState.Start);
		}
	}

	public ScenarioInfo GetActiveScenario()
	{
		// Null until Awake has filled the lists or while GameSettings has no instance; otherwise
		// LevelIndex picks the scenario.
		if (scenarioToScoreList.Count == 0 || GameSettings.instance == null)
			return null;

		return GameSettings.instance.scenarios[logic.LevelIndex];
	}

	public ScoreList GetActiveScoreList()
	{
		ScenarioInfo scenario = GetActiveScenario();
		if (scenario == null)
			return null;

		return scenarioToScoreList[scenario.Id];
	}

	public void ShowEndScore(float score)
	{
		// Zero counts as success. Example: -1234.6 gives Failed, "-$1235" and the negative color.
		titleText.text = score < 0f ? Localization.GetText("Failed") : Localization.GetText("Success");

		scoreText.text = FormatScore(score);
		scoreText.GetComponent<ProfitColor>().SetColor(score < 0f ? ProfitColorType.Negative : ProfitColorType.Positive);
	}

	private void OnStateChanged()
	{
		if (logic.activeState == GameState.InGame)
		{
			ratingEnabled = true;

			if (GameSettings.GlobalLeaderboards)
			{
				lbLoadFailed = false;
				// Until the preload returns, the best is unknown and any result beats it.
				playerBestScore = -10000000;

				ScenarioInfo scenario = GetActiveScenario();
				// The load is asynchronous: if the game ends before the callback, playerBestScore
				// is still the sentinel and the score is submitted.
				Leaderboards.LoadLeaderboardScores((int)scenario.Id, false, (result, scores, ownRank) =>
				{
					if (!result)
					{
						lbLoadFailed = true;
					}
					else
					{
						highscores = scores;
						playerRank = ownRank;

						// Sentinel below any real score, so any result beats it when there is no own
						// rank; beyond the returned page the last row holds the player's own score.
						playerBestScore = -10000000;
						// ownRank is 1-based. Example: rank 3 with 10 rows reads scores[2], rank
						// 25 reads scores[9], and rank 0 or less keeps the sentinel.
						int index = ownRank - 1;
						if (index < scores.Length && index >= 0)
							playerBestScore = scores[index].score;
						else if (index >= 0 && scores.Length <= index)
							playerBestScore = scores[scores.Length - 1].score;
					}
				});
			}
		}
		else if (GameSettings.GlobalLeaderboards &&
			(logic.activeState == GameState.TankFull || logic.activeState == GameState.TimeIsUp))
		{
			scoreSubmitFailed = false;
			// Submits only a score that beats the best, or any score when the best is unknown;
			// otherwise shows the preloaded page without a network call.
			if (logic.ActiveGame.FinalScore > playerBestScore || lbLoadFailed)
			{
				CreateLoadingHighscoreEntry();
				// ReportGlobalScore takes a long, so the float score is rounded first.
				ReportGlobalScore(Mathf.RoundToInt(logic.ActiveGame.FinalScore));
				lbLoadFailed = false;
			}
			else
			{
				FillLeaderboard(highscores, playerRank);
			}
		}

		// These are hidden on every state change; HandleGameResults shows them again on Results.
		scoreContainer.SetActive(false);
		renameButton.gameObject.SetActive(false);
		ratingArea.SetActive(false);

		afterGame = logic.activeState == GameState.Results;
			if (logic.activeState == GameState.Results)
			{
				HandleGameResults();
				ratingEnabled = false;
			}

		// In global mode Results is not refreshed here, because the game-end branch already showed
		// the loading row or the preloaded page.
		if ((logic.activeState == GameState.Results && !GameSettings.GlobalLeaderboards) || logic.activeState == GameState.Highscore)
			RefreshHighScoreList();

		UpdateScenarioName();
	}

	private void HandleGameResults()
	{
		float score = logic.ActiveGame.FinalScore;

		var wasReplayed = currentHighscorePosition >= 0;

		// Inputs are read before DoReset is called, and an empty name falls back to DefaultName.
		var inputName = enterNameView.nameInput.text.Length > 0 ? enterNameView.nameInput.text.Trim() : DefaultName;
		var inputEmail = enterNameView.emailInput.text.Trim();
		var inputPhone = enterNameView.phoneInput.text.Trim();
		var inputCompany = enterNameView.companyInput.text.Trim();

		enterNameView.DoReset();

		ScoreList list = GetActiveScoreList();
		if (list != null)
		{
			currentHighscorePosition = list.AddScore(inputName, inputEmail, inputPhone, inputCompany, score, currentHighscorePosition);
			// The list is saved only when AddScore returns a position of 0 or more.
			if (currentHighscorePosition >= 0)
			{
				list.SaveScoreList();
			}
		}

		ShowEndScore(score);

		scoreContainer.SetActive(true);

		// Rename is offered only for a new local entry, never after a rename or with global
		// leaderboards.
		if (!wasReplayed && currentHighscorePosition >= 0 && !GameSettings.GlobalLeaderboards)
			renameButton.gameObject.SetActive(true);

		ratingArea.SetActive(true);

		if (ratingEnabled)
		{
			// Icons start hidden; ShowRating reveals them 15 seconds later by method name, so
			// renaming ShowRating breaks this call.
			ratingIcons[0].SetActive(false);
			ratingIcons[1].SetActive(false);
			ratingIcons[2].SetActive(false);

			Invoke("ShowRating", 15f);
		}
	}

	private void ReportGlobalScore(long score)
	{
		ScenarioInfo scenario = GetActiveScenario();
		// Scores of 0 or less are not submitted, and the list is rebuilt at once instead.
		if (scenario != null && score > 0)
		{
			Leaderboards.ReportScore((int)scenario.Id, score, (success) =>
			{
				if (!success)
				{
					// When this view is already open on Results or Highscore the error shows
					// now; otherwise OnEnable shows it later.
					if (GameLogic.Instance.activeState == GameState.Highscore || GameLogic.Instance.activeState == GameState.Results)
						MessageView.ShowMessage("Error occurred while trying to submit score to\nglobal leaderboards.\nCheck internet connection and try again.", true);
					else
						scoreSubmitFailed = true;
				}

				// Runs whether or not the submission succeeded, rebuilding the list 15 seconds
				// later; OnContinue cancels this.
				if (GameSettings.GlobalLeaderboards)
					Invoke("RefreshHighScoreList", 15f);
			});
		}
		else
		{
			RefreshHighScoreList();
		}
	}

	// Ask from Logic class which icon will be shown
	void ShowRating()
	{
		// Stars add up: rating 1 shows the first, 2 the first two, and exactly 3 all three. Delays
		// of 0, 0.5 and 1 s and pitches of 1, 1.1 and 1.2 stagger them.
		int rating = logic.ActiveGame.Rating;

		// Scale is set to zero first, so each shown icon grows from nothing.
		ratingIcons[0].transform.localScale = Vector3.zero;
		ratingIcons[1].transform.localScale = Vector3.zero;
		ratingIcons[2].transform.localScale = Vector3.zero;

		if (rating >= 1)
		{
			ratingIcons[0].SetActive(true);
			StartCoroutine(ShowIcon(ratingIcons[0], 0.5f, 0f, 1f));
		}

		if (rating >= 2)
		{
			ratingIcons[1].SetActive(true);
			StartCoroutine(ShowIcon(ratingIcons[1], 0.5f, 0.5f, 1.1f));
		}

		if (rating == 3)
		{
			ratingIcons[2].SetActive(true);
			StartCoroutine(ShowIcon(ratingIcons[2], 0.5f, 1f, 1.2f));
		}
	}

	/// <summary>
	/// Waits for delay, starts the sound, then grows the scale over time seconds using SmoothStep.
	/// Example: with time 0.5, after 0.25 s t is 0.5 and the scale is 0.5; on the last frame t can
	/// pass 1, which SmoothStep clamps to full size.
	/// </summary>
	private IEnumerator ShowIcon(GameObject go, float time, float delay, float pitch = 1f)
	{
		yield return new WaitForSeconds(delay);

		float timeLeft = time;

		Vector3 scale = Vector3.zero;

		StartCoroutine(PlaySound(pitch));
		while (timeLeft > 0)
		{
			timeLeft -= Time.deltaTime;

			float t = 1f - timeLeft / time;
			float val = Mathf.SmoothStep(0f, 1f, t);

			scale.Set(val, val, val);
			go.transform.localScale = scale;

			yield return new WaitForEndOfFrame();
		}

		go.transform.localScale.Set(1f, 1f, 1f);
	}

	private IEnumerator PlaySound(float pitch = 1f)
	{
		// The sound trails the start of the growth by 0.15 s.
		yield return new WaitForSeconds(0.15f);
		AudioPlayer.Play(Sound.Helmet, false, 1f, pitch);
	}

	/// <summary>
	/// Called by name from Invoke and CancelInvoke, so its name must stay as it is.
	/// </summary>
	private void RefreshHighScoreList()
	{
		if (!GameSettings.GlobalLeaderboards)
			RefreshLocalHighScoreList();
		else
			RefreshGlobalHighScoreList();
	}

	private void RefreshLocalHighScoreList()
	{
		var scoreList = GetActiveScoreList();

		if (highscoreList == null)
			return;

		for (int i = 0; i < highscoreEntries.Count; ++i)
			Destroy(highscoreEntries[i]);

		ScoreEntry[] entries = scoreList.GetScoreList();

		for (int i = 0; i < entries.Length; ++i)
		{
			// Rows are numbered from 1, and the row at currentHighscorePosition is highlighted.
			HighscoreEntry entry = CreateNewHighscoreEntry((i + 1).ToString() + ". " + entries[i].name, entries[i].score, i == currentHighscorePosition);

			highscoreEntries.Add(entry.gameObject);
		}
	}

	private void RefreshGlobalHighScoreList()
	{
		ScenarioInfo scenario = GetActiveScenario();
		if (scenario != null)
		{
			// The loading row stays until the callback destroys it.
			CreateLoadingHighscoreEntry();
			Leaderboards.LoadLeaderboardScores((int)scenario.Id, true, (result, scores, ownRank) =>
			{
				for (int i = 0; i < highscoreEntries.Count; ++i)
					Destroy(highscoreEntries[i]);

				// On failure the list is left empty and an error is shown.
				if (!result)
				{
					MessageView.ShowMessage("Error occurred while trying to load global leaderboards.\nCheck internet connection and try again.", true);
					return;
				}

				if (scores != null)
				{
					FillLeaderboard(scores, ownRank);
				}
			});
		}
	}

	/// <summary>
	/// Builds rows from a page with rank numbers. Example: with 10 rows and ownRank 25, the last
	/// row is labeled "25. name" and highlighted; with ownRank 4, the fourth row is highlighted.
	/// Rows with a score of 0 or less are not shown.
	/// </summary>
	private void FillLeaderboard(ScoreEntry[] scores, int ownRank)
	{
		for (int i = 0; i < highscoreEntries.Count; ++i)
			Destroy(highscoreEntries[i]);

		for (int i = 0; i < scores.Length; ++i)
		{
			string finalName;
			bool activeRank = i + 1 == ownRank;

			if (ownRank > scores.Length && i == scores.Length - 1)
			{
				finalName = ownRank.ToString() + ". " + scores[i].name;
				activeRank = true;
			}
			else
			{
				finalName = (i + 1).ToString() + ". " + scores[i].name;
			}

			if (scores[i].score > 0.0f)
			{
				var entry = CreateNewHighscoreEntry(finalName, scores[i].score, activeRank);
				highscoreEntries.Add(entry.gameObject);
			}
		}
	}

	private void CreateLoadingHighscoreEntry()
	{
		for (int i = 0; i < highscoreEntries.Count; ++i)
			Destroy(highscoreEntries[i]);

		var entry = CreateNewHighscoreEntry("Loading...", 0f, true);

		// Blanks the " $0" that FormatScore wrote for a score of zero.
		entry.score.text = string.Empty;
		highscoreEntries.Add(entry.gameObject);
	}

	private HighscoreEntry CreateNewHighscoreEntry(string name, float score, bool hilite)
	{
		HighscoreEntry entry = Instantiate<HighscoreEntry>(highscoreEntryPrefab);

		entry.playerName.text = name;
		entry.score.text = FormatScore(score);
		// worldPositionStays false lets the row take the list's layout instead of keeping the
		// prefab's world placement.
		entry.transform.SetParent(highscoreList, false);
		entry.SetColor(hilite);

		return entry;
	}

	private void UpdateScenarioName()
	{
		ScenarioInfo scenario = GetActiveScenario();
		if (scenario != null)
		{
			// The enum name of the scenario Id serves as the localization key.
			levelName.text = Localization.GetText(scenario.Id.ToString());
		}
		else
		{
			levelName.text = string.Empty;
		}
	}

	/// <summary>
	/// Writes a sign or a space, then "$" wrapped in a rich-text size tag when currencySize is
	/// positive, then the rounded magnitude. Example: -1234.6 with size 20 gives
	/// "-&lt;size=20&gt;$&lt;/size&gt;1235"; -0.4 gives "-$0" because the sign is taken before
	/// rounding.
	/// </summary>
	public static string FormatScore(float score, float currencySize = 0f)
	{
		StringBuilder builder = new StringBuilder();

		builder.Append(score < 0f ? "-" : " ");
		if (currencySize > 0f)
		{
			builder.Append("<size=" + currencySize + ">");
		}
		builder.Append("$");
		if (currencySize > 0f)
		{
			builder.Append("</size>");
		}
		builder.Append(Mathf.Abs(Mathf.RoundToInt(score)).ToString("0"));

		return builder.ToString();
	}
}
