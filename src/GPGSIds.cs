/// <summary>
/// Nine compile-time string constants, one leaderboard identifier for each scenario number from one
/// to nine. Because they are const, their values are copied into any code that references them when
/// it is compiled.
/// </summary>
public static class GPGSIds
{
	public const string leaderboard_scenario_1 = "LEADERBOARD_ID_1";
	public const string leaderboard_scenario_2 = "LEADERBOARD_ID_2";
	public const string leaderboard_scenario_3 = "LEADERBOARD_ID_3";
	public const string leaderboard_scenario_4 = "LEADERBOARD_ID_4";
	public const string leaderboard_scenario_5 = "LEADERBOARD_ID_5";
	public const string leaderboard_scenario_6 = "LEADERBOARD_ID_6";
	public const string leaderboard_scenario_7 = "LEADERBOARD_ID_7";
	public const string leaderboard_scenario_8 = "LEADERBOARD_ID_8";
	public const string leaderboard_scenario_9 = "LEADERBOARD_ID_9";
}
