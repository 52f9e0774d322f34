/*
 * Sets Google Play Games up as the active Social platform, using a default client configuration
 * with verbose logging. It then returns the leaderboard id table that Leaderboards.Start uses in
 * place of its own defaults.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class EnablePlayGames : MonoBehaviour {

    public static string[] Enable() {
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new
            GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        // Activate makes PlayGamesPlatform the target of Social calls. It comes after
        // InitializeInstance so that the configuration is applied.
        GooglePlayGames.PlayGamesPlatform.Activate();
        return new string[] {
            string.Empty, // Dummy input for index offsetting
            "LEADERBOARD_ID_SCENARIO_1",
            "LEADERBOARD_ID_SCENARIO_2",
            "LEADERBOARD_ID_SCENARIO_3",
            "LEADERBOARD_ID_SCENARIO_4",
            "LEADERBOARD_ID_SCENARIO_5",
            "LEADERBOARD_ID_SCENARIO_6",
            "LEADERBOARD_ID_SCENARIO_7",
            "LEADERBOARD_ID_SCENARIO_8",
            "LEADERBOARD_ID_SCENARIO_9"
        };
    }
}
