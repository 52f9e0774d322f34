using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays the active score list with contact details and toggles demo mode and global leaderboards.
/// </summary>
public class ContactsView : MonoBehaviour
{

	[SerializeField]
	ScoreView		scoreView;		// reference to score view display
	[SerializeField]
	InputField		scoreList;		// scores list field
	[SerializeField]
	Button			exitButton;		// exit button
	[SerializeField]
	Toggle			enableContacts; // toggle for enabling and disabling demo mode
	[SerializeField]
	Toggle			enableLeaderboards; // toggle for enabling and disabling network leaderboards

	/// <summary>
	/// Exit button delegate to inform other elements the view was closed
	/// </summary>
	public delegate void ExitDelegate();
	public event ExitDelegate    OnExit;        // subscribers are notified when the exit button is pressed




	/// <summary>
	/// Event received when enabled
	/// </summary>
	private void OnEnable()
	{
		RefreshScoreList();
	}




	/// <summary>
	/// Startup event - hook button
	/// </summary>
	private void Start()
	{
		// exit
		exitButton.onClick.AddListener(delegate() { Close(); if ( OnExit != null ) OnExit(); } );
		// Start runs only once, so the listeners are added once however often the panel is shown;
		// the panel then hides itself until first opened.
		gameObject.SetActive(false);

		// demo mode
		enableContacts.isOn = GameSettings.DemoMode;
		// isOn is set before the listener is added so the initial sync does not call
		// EnableDemoMode.
		enableContacts.onValueChanged.AddListener(delegate(bool enabled) { GameSettings.instance.EnableDemoMode(enabled); } );

		// network leaderboards
		enableLeaderboards.isOn = GameSettings.GlobalLeaderboards;
		// Set before subscribing so startup does not call EnableGlobalLeaderboards.
		enableLeaderboards.onValueChanged.AddListener(delegate(bool enabled) { GameSettings.instance.EnableGlobalLeaderboards(enabled); } );
	}




	/// <summary>
	/// Close scoreboard
	/// </summary>
	public void Close()
	{
		gameObject.SetActive(false);
	}




	/// <summary>
	/// Refresh the active score list
	/// </summary>
	private void RefreshScoreList()
	{
		ScoreList sl = scoreView.GetActiveScoreList();
		// With no active list the previous text stays shown.
		if ( sl == null )
			return;
		string leaders = string.Empty;
		ScoreEntry[] scores = sl.GetScoreList();
		for ( int i = 0; i < scores.Length; i++ )
		{
			ScoreEntry entry = scores[i];
			// A second entry scoring 1500 reads "2. name, email, phone, company, 1500".
			leaders += (i+1).ToString("0") + ". " + entry.name + ", " + entry.email + ", " + entry.phone + ", " + entry.company + ", " + entry.score.ToString("0") + "\n";
		}
		scoreList.text = leaders;
	}
}
