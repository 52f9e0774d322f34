/// <summary>
/// Game flow states; ViewController maps each one to the view it shows.
/// </summary>
public enum GameState
{
	Start,
	InGame,
	TankFull,
	TimeIsUp,
	Results,
	Highscore,
	NameInput,
	ShowAd,
	Tutorial
}
