using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Holds the game's state and the round being played; every view follows OnStateChange.
/// </summary>
public class GameLogic : MonoBehaviour
{
	/// <summary>
	/// Barrels a fully pushed button pours per second; one button alone fills a 20000 bbl tank in
	/// 40 seconds.
	/// </summary>
	private const float FlowRate = 500.0f;

	public static GameLogic Instance { get; private set; }

	public GameState activeState = GameState.Start;
	public UnityEvent OnStateChange = new UnityEvent();
	public bool pauseGame;
	public int LevelIndex;

	public GameData ActiveGame { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		if (Debug.isDebugBuild && UnitTest.RunTests())
		{
			Debug.LogError("Self-tests failed");
		}

		ChangeState(GameState.Start);
	}

	private void Update()
	{
		if (activeState != GameState.InGame || pauseGame)
		{
			return;
		}

		ActiveGame.TimeLeft = Mathf.Max(0.0f, ActiveGame.TimeLeft - Time.deltaTime);
		if (ActiveGame.TimeLeft <= 0.0f)
		{
			ChangeState(GameState.TimeIsUp);
		}
	}

	/// <summary>
	/// Entering InGame starts a new round of the chosen scenario, paused; ShowAd passes straight
	/// on to Start, as there are no ads.
	/// </summary>
	public void ChangeState(GameState state)
	{
		activeState = state;

		if (state == GameState.InGame)
		{
			ActiveGame = new GameData(GameSettings.instance.GetScenario(LevelIndex));
			pauseGame = true;
		}

		OnStateChange.Invoke();

		if (state == GameState.ShowAd)
		{
			ChangeState(GameState.Start);
		}
	}

	/// <summary>
	/// Pours amount (how far the button is pushed, 0..1) times the flow rate for this frame, never
	/// past the tank's size; a full tank ends the round.
	/// </summary>
	public void AddComponent(ComponentType type, float amount)
	{
		if (activeState != GameState.InGame || pauseGame)
		{
			return;
		}

		float room = ActiveGame.Scenario.MaxBlend - ActiveGame.Product.Blended;
		float pour = amount * FlowRate * Time.deltaTime;
		bool full = pour >= room;
		ActiveGame.AddComponent(type, full ? room : pour);

		if (full)
		{
			ChangeState(GameState.TankFull);
		}
	}
}
