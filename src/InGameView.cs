/*
 * Runs the in-game screen. It builds one silo and one control button for each blending component
 * of the active game. Each frame it feeds the button amounts into the game logic and shows the
 * product state on the tank, the mission panel, the profit text and the timer. Logic state changes
 * arrive through OnGameLogicChanged, which stops looping sounds, rebuilds the UI on entering
 * InGame, and for TankFull or TimeIsUp shows an end dialog that switches to Results after three
 * seconds. Buttons start non-interactable until the start button resumes a paused game. Holding a
 * button plays a looping liquid sound whose volume and pitch follow the button's amount.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class InGameView : ViewBase
{
	[SerializeField] private GameObject buttonPrefab;
	[SerializeField] private GameObject tabletSiloPrefab;
	[SerializeField] private GameObject phoneSiloPrefab;
	[SerializeField] private TopArea topAreaHandler;

	[SerializeField] private GameObject topArea;
	[SerializeField] private GameObject bottomArea;

	public InfoArea infoArea;
	public MissionArea missionArea;

	[SerializeField] private TankVisual tank;
	public Text profitText;
	public ProfitColor profitColor;
	[SerializeField] private GameObject attributeLine;
	[SerializeField] private GameObject attributeNames;

	public Button startGame;
	public Button tutorialButton;
	public Button exitGame;
	public GameObject endDialog;
	public Text timeLeft;
	public Image timeFill;

	/// <summary>
	/// Seconds left at or below which the looping time-limit warning starts. audioWarningLimit is
	/// set to -1 once it fires, so it plays once per game, and Clear restores it when the UI is
	/// rebuilt.
	/// </summary>
	private const float DefaultAudioWarningLimit = 11.0f;
	private float audioWarningLimit = DefaultAudioWarningLimit;
	/// <summary>
	/// Number of component buttons currently held; when it reaches zero, every liquid sound is
	/// stopped.
	/// </summary>
	private int numComponentButtonsDown = 0;

	private List<ComponentButton> buttons = new List<ComponentButton>();
	private List<SiloVisual> silos = new List<SiloVisual>();
	/// <summary>
	/// Maps a held button to the AudioPlayer source id of its looping liquid sound, so the sound
	/// can be shaped each frame and stopped on release.
	/// </summary>
	private Dictionary<ComponentButton, int> buttonToSoundInstances = new Dictionary<ComponentButton, int>();

	private void Awake()
	{
		endDialog.SetActive(false);
		infoArea.Hide();
	}

	protected override void Start()
	{
		startGame.onClick.AddListener(OnStartPressed);
		tutorialButton.onClick.AddListener(OnTutorialPressed);
		exitGame.onClick.AddListener(OnExitPressed);
		logic.OnStateChange.AddListener(OnGameLogicChanged);

		// Handles the logic already being InGame when this view starts, since the state-change
		// listener added above does not fire for a state that is already active.
		if (logic.activeState == GameState.InGame)
		{
			Create();
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// RefreshView waits one frame before setting the tank's part count from the active game.
		StartCoroutine(RefreshView());
	}

	/// <summary>
	/// Back action: closes the info area first if it is open; otherwise it acts like the exit
	/// button.
	/// </summary>
	protected override void OnExit()
	{
		// Hide the scenario details dialog if it's open
		if (infoArea.gameObject.activeSelf)
		{
			infoArea.Hide();
		}
		else
		{
			OnExitPressed();
		}
	}

	private void OnStartPressed()
	{
		// Resume game
		if (logic.pauseGame)
		{
			// Enables the component buttons, which CreateButtons leaves non-interactable;
			// OnButtonChanged ignores buttons that are not interactable.
			for (int i = 0; i < buttons.Count; ++i)
			{
				buttons[i].GetComponent<Button>().interactable = true;
			}

			logic.pauseGame = false;
		}
	}

	private void OnTutorialPressed()
	{
		// Start tutorial
		if (logic.activeState == GameState.InGame)
		{
			logic.ChangeState(GameState.Tutorial);
		}
	}

	private void OnExitPressed()
	{
		AudioPlayer.Play(Sound.ButtonClick, false, 1.0f, 1.0f);

		// Exit
		if (logic.activeState == GameState.InGame ||
			logic.activeState == GameState.TankFull ||
			logic.activeState == GameState.TimeIsUp)
		{
			// Drops a ToResults call queued by an end state, so leaving during the end dialog does
			// not jump to Results afterwards.
			CancelInvoke("ToResults");
			logic.ChangeState(GameState.Start);
		}
	}

	private void OnGameLogicChanged()
	{
		AudioPlayer.Stop(Sound.Liquid, 0);
		AudioPlayer.Stop(Sound.TimeLimit, 0);

		// Held buttons are no longer tracked after a state change, so the count starts again from
		// zero.
		numComponentButtonsDown = 0;
		endDialog.SetActive(false);

		if (logic.activeState == GameState.InGame)
		{
			Create();
		}

		if (logic.activeState == GameState.TankFull)
		{
			endDialog.SetActive(true);
			endDialog.GetComponentInChildren<Text>().text = logic.activeState == GameState.TankFull ? Localization.GetText("TankFull") : Localization.GetText("TimeUp");
			// Switches to Results after 3 seconds unless OnExitPressed cancels the call first.
			Invoke("ToResults", 3.0f);
		}

		if (logic.activeState == GameState.TimeIsUp)
		{
			endDialog.SetActive(true);
			endDialog.GetComponentInChildren<Text>().text = logic.activeState == GameState.TankFull ? Localization.GetText("TankFull") : Localization.GetText("TimeUp");
			Invoke("ToResults", 3.0f);
		}
	}

	private void ToResults()
	{
		logic.ChangeState(GameState.Results);
	}

	private void Create()
	{
		RefreshUI();
		// Fills the mission panel right away, so it shows values before the first Update.
		missionArea.UpdateProduct(logic.ActiveGame.Product);
	}

	private void Update()
	{
		CheckPause();

		if (this.logic.ActiveGame == null)
		{
			return;
		}

		if (this.logic.activeState != GameState.InGame && this.logic.pauseGame)
		{
			return;
		}

		// Validity is sampled before and after this frame's input, so the success or failure sound
		// plays once, on the frame the product crosses in or out of spec.
		bool validBefore = logic.ActiveGame.Product.AllValid();
		ReadInput();
		// Tank fill fraction, e.g. 500 blended with a MaxBlend of 1000 gives 0.5.
		tank.LiquidLevel = this.logic.ActiveGame.Product.Blended / this.logic.ActiveGame.Scenario.MaxBlend;
		missionArea.UpdateProduct(this.logic.ActiveGame.Product);
		bool validAfter = this.logic.ActiveGame.Product.AllValid();

		if (!validBefore && validAfter)
		{
			AudioPlayer.Play(Sound.Success, false, 1.0f, 1.0f);
		}
		if (validBefore && !validAfter)
		{
			AudioPlayer.Play(Sound.Failure, false, 1.0f, 1.0f);
		}

		UpdateComponentButtonSound();

		// Profit is shown while the product is in spec or nothing has been blended. With an empty,
		// invalid product, validAfter is false, so the shown value is minus the expenses.
		if (logic.ActiveGame.Product.AllValid() ||
			Mathf.Approximately(logic.ActiveGame.Product.Blended, 0))
		{
			float profit = validAfter ? logic.ActiveGame.Profit : -logic.ActiveGame.Expenses;
			// Font size passed to FormatScore, e.g. 40 * 0.77 = 30.8, floored to 30.
			int fontSize = Mathf.FloorToInt(profitText.fontSize * 0.77f);
			profitText.text = ScoreView.FormatScore(profit, fontSize);
			profitColor.SetColor((profit < 0.0f) ? ProfitColorType.Negative : ProfitColorType.Positive);
		}
		else
		{
			profitText.text = Localization.GetText("OutOfSpec");
			profitColor.SetColor(ProfitColorType.Negative);
		}

		if (this.logic.activeState == GameState.InGame)
		{
			// The timer shows whole seconds, e.g. 12.7 left shows as 12.
			UpdateTime(Mathf.Floor(this.logic.ActiveGame.TimeLeft));
		}

		// Audio warning
		if (logic.ActiveGame.TimeLeft <= audioWarningLimit)
		{
			// Setting the limit to -1 keeps TimeLeft from staying at or below it, so the loop is
			// started only once.
			audioWarningLimit = -1;
			AudioPlayer.Play(Sound.TimeLimit, true, 1.0f, 1.0f);
		}
	}

	public void UpdateTime(float time)
	{
		timeLeft.text = time.ToString("0");

		// Guards against dividing by a zero scenario time; 30 of 60 seconds gives a fill of 0.5.
		if (logic.ActiveGame.Scenario.Time > 0)
		{
			timeFill.fillAmount = time / logic.ActiveGame.Scenario.Time;
		}
	}

	private void UpdateComponentButtonSound()
	{
		ComponentButton button = null;

		for (int i = 0; i < buttons.Count; i++)
		{
			button = buttons[i];

			if (buttonToSoundInstances.ContainsKey(button))
			{
				AudioSource source = AudioPlayer.GetSource(buttonToSoundInstances[button]);

				if (source)
				{
					// Mathf.Lerp clamps amount to 0–1; an amount of 0.5 gives volume 0.25 and
					// pitch 0.7.
					source.volume = Mathf.Lerp(0.2f, 0.3f, button.amount);
					source.pitch = Mathf.Lerp(0.4f, 1.0f, button.amount);
				}
			}
		}
	}

	/// <summary>
	/// Runs every frame, so the start and tutorial buttons and the bottom controls always match the
	/// pause flag.
	/// </summary>
	private void CheckPause()
	{
		if (logic.pauseGame)
		{
            startGame.gameObject.SetActive(true);
            tutorialButton.gameObject.SetActive(true);
			bottomArea.SetActive(false);
			profitText.gameObject.SetActive(false);
		}
		else
		{
            startGame.gameObject.SetActive(false);
            tutorialButton.gameObject.SetActive(false);
			bottomArea.SetActive(true);
			profitText.gameObject.SetActive(true);
		}
	}

	private void ReadInput()
	{
		for (int i = 0; i < buttons.Count; ++i)
		{
			float amount = buttons[i].amount;

			if (amount > 0.01f)
			{
				// Index i addresses the same component as button i, because CreateButtons and
				// CreateSilos both loop over Components in order. Liquid stream i is switched on
				// later by OnComponentChanged when the component reports a change.
				logic.AddComponent(logic.ActiveGame.GetComponentType(i), amount);
			}
			else
			{
				tank.EnableLiquid(i, false);
			}
		}
	}

	private void RefreshUI()
	{
		// Clear runs first, so rebuilding never leaves buttons or silos from the previous game.
		Clear();

		foreach (BlendingComponent blendingComponent in this.logic.ActiveGame.Components)
		{
			blendingComponent.OnChange += OnComponentChanged;
		}

		CreateSilos();
		CreateButtons();
		topAreaHandler.SetProduct(logic.ActiveGame.Product);
		// The attribute line and names are shown only on screens that are not Large.
		attributeLine.SetActive(DPICalculator.ScreenSize != PhysicalScreenSize.Large);
		attributeNames.SetActive(DPICalculator.ScreenSize != PhysicalScreenSize.Large);
	}

	private void CreateSilos()
	{
		int numComponents = logic.ActiveGame.Components.Length;
		LayoutSpacer layout = topArea.GetComponent<LayoutSpacer>();
		layout.elements.Clear();

		GameObject prefab = (DPICalculator.ScreenSize == PhysicalScreenSize.Large) ? tabletSiloPrefab : phoneSiloPrefab;

		// Create silos
		for (int i = 0; i < numComponents; ++i)
		{
			// Instantiate
			GameObject silo = GameObject.Instantiate(prefab, topArea.transform);

			// Get component
			SiloVisual visual = silo.GetComponent<SiloVisual>();
			layout.elements.Add(silo.GetComponent<RectTransform>());

			// Set component
			visual.SetComponent(logic.ActiveGame.Components[i]);
			// The same colour index i goes to the matching button through ButtonColor, so a silo
			// and its button share a colour.
			visual.SetColor(i);
			silos.Add(visual);
		}

		layout.UpdateLayout();
	}

	private void CreateButtons()
	{
		int numComponents = logic.ActiveGame.Components.Length;
		LayoutSpacer layout = bottomArea.GetComponent<LayoutSpacer>();
		layout.elements.Clear();

		// Create buttons
		for (int i = 0; i < numComponents; ++i)
		{
			// Instantiate
			GameObject buttonObject = GameObject.Instantiate(buttonPrefab, bottomArea.transform);
			buttonObject.GetComponent<ButtonColor>().SetColor(i);
			layout.elements.Add(buttonObject.GetComponent<RectTransform>());

			// Get button
			ComponentButton button = buttonObject.GetComponent<ComponentButton>();
			// The lambda captures the loop-local button, so each listener reports its own button.
			button.OnStateChange.AddListener(() => { OnButtonChanged(button); });
			buttonObject.GetComponent<Button>().interactable = false;
			buttons.Add(button);
		}

		layout.UpdateLayout();
	}

	private void OnComponentChanged(BlendingComponent comp, float amount)
	{
		// Changes of 0.001 or less do not turn a liquid stream on.
		if (amount <= 0.001f)
		{
			return;
		}

		int partIndex = this.logic.ActiveGame.GetComponentIndex(comp);
		tank.EnableLiquid(partIndex, true);
	}

	private IEnumerator RefreshView()
	{
		yield return null;

		if (logic != null && logic.ActiveGame != null)
		{
			tank.PartCount = logic.ActiveGame.Components.Length;
		}
	}

	/// <summary>
	/// A press starts a looping liquid sound at volume 0.3, from a random point in its first 3
	/// seconds, and counts the button. A release stops the button's sound and lowers the count. At
	/// zero, all liquid sounds are stopped and the map is emptied.
	/// </summary>
	private void OnButtonChanged(ComponentButton button)
	{
		if (button.GetComponent<Button>().interactable == false)
		{
			return;
		}

		if (button.isPressed)
		{
			int sourceId = AudioPlayer.Play(Sound.Liquid, true, 0.3f, 1.0f);
			AudioSource source = AudioPlayer.GetSource(sourceId);
			source.time = Random.Range(0.0f, 3.0f);

			// Only the first source id is kept for a button; a later id is not stored.
			if (!buttonToSoundInstances.ContainsKey(button))
			{
				buttonToSoundInstances[button] = sourceId;
			}

			++numComponentButtonsDown;
		}
		else
		{
			if (buttonToSoundInstances.ContainsKey(button))
			{
				AudioPlayer.Stop(buttonToSoundInstances[button]);
				buttonToSoundInstances.Remove(button);
			}

			--numComponentButtonsDown;
		}

		if (numComponentButtonsDown == 0)
		{
			buttonToSoundInstances.Clear();
			AudioPlayer.Stop(Sound.Liquid, 0);
		}
	}

	private void Clear()
	{
		buttonToSoundInstances.Clear();
		AudioPlayer.Stop(Sound.Liquid, 0);

		for (int i = 0; i < this.buttons.Count; ++i)
		{
			Object.Destroy(this.buttons[i].gameObject);
		}

		this.buttons.Clear();

		for (int i = 0; i < this.silos.Count; ++i)
		{
			Object.Destroy(this.silos[i].gameObject);
		}

		this.silos.Clear();
		// Re-arms the time warning for the next game.
		this.audioWarningLimit = DefaultAudioWarningLimit;
	}
}
