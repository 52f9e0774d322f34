/*
 * Wraps Unity's Social API to sign the local user in, report scores and fetch a top-ten list per
 * scenario together with the user's own rank. Start swaps in the id table from EnablePlayGames,
 * sizes the leaderboards cache to match and starts sign-in. ProcessAuthentication stores the
 * outcome in the authenticated flag, which ReportScore and ShowLeaderboardUI check.
 * LoadLeaderboardScores runs two loads in sequence: a global all-time board, then a weekly friends
 * board used to find the user's score. ParseLeaderboardScores then patches, sorts and ranks the
 * entries, swaps user ids for names through Social.LoadUsers and hands the result to the caller's
 * callback. All state is static, so every instance shares it.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections.Generic;

public class Leaderboards : MonoBehaviour {

    /// <summary>
    /// Set only by ProcessAuthentication, and stays false until a sign-in attempt reports success.
    /// </summary>
    private static bool authenticated = false;

    private static string[] leaderboardIds = new string[] {
        string.Empty, // Dummy input for index offsetting
        "DEFAULT_LEADERBOARD_ID_SCENARIO_1",
        "DEFAULT_LEADERBOARD_ID_SCENARIO_2",
        "DEFAULT_LEADERBOARD_ID_SCENARIO_3",
        "DEFAULT_LEADERBOARD_ID_SCENARIO_4",
        "DEFAULT_LEADERBOARD_ID_SCENARIO_5",
        "DEFAULT_LEADERBOARD_ID_SCENARIO_6",
        "DEFAULT_LEADERBOARD_ID_SCENARIO_7",
        "DEFAULT_LEADERBOARD_ID_SCENARIO_8",
        "DEFAULT_LEADERBOARD_ID_SCENARIO_9"
    };

    /// <summary>
    /// Holds one slot per entry in leaderboardIds, indexed by scenario id. A slot holds a board
    /// while its load is pending and is set back to null when that load completes.
    /// </summary>
    private static ILeaderboard[] leaderboards;
    /// <summary>
    /// Must run before any load call, because leaderboards stays null until this method sizes it.
    /// </summary>
    private void Start() {
        string[] leaderboardIdsTemp;
        leaderboardIdsTemp = EnablePlayGames.Enable();
        // A null table keeps the defaults above. Either way, the cache is sized to the table in
        // use.
        if(leaderboardIdsTemp != null) {
            leaderboardIds = leaderboardIdsTemp;
        }
        leaderboards = new ILeaderboard[leaderboardIds.Length];
        MessageView.ShowMessage(string.Empty, false);
        Authenticate();
    }

    public static void Authenticate() {
        // Sign-in is asynchronous, and its result arrives in ProcessAuthentication.
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    private void OnApplicationPause(bool pauseStatus) {
        // pauseStatus is false when the app resumes, so a user who is not signed in gets another
        // attempt each time the app returns to the foreground.
        if (!pauseStatus && !Social.localUser.authenticated) {
            MessageView.ShowMessage(string.Empty, false);
            Authenticate(); // App in Focus
        }
    }

    static void ProcessAuthentication(bool success) {
        // The flag mirrors the latest attempt, so a failed retry after an earlier success clears
        // it.
        authenticated = success;
        // If the authentication failed, tell the user.
        if (!success) {
            MessageView.ShowMessage("Authentication failed,\nglobal leaderboards disabled.\nCheck internet connection and try restarting the app.", true);
        } else {
            MessageView.Hide();
        }
    }

    /// <summary>
    /// Alternative sign-in callback that records the outcome like ProcessAuthentication and opens
    /// the platform's leaderboard UI once sign-in succeeds.
    /// </summary>
    static void AuthenticationShowLeaderboards(bool success) {
        ProcessAuthentication(success);

        if (success) {
            ShowLeaderboardUI();
        }
    }

    public static bool IsAuthenticated() {
        return authenticated;
    }

    public static void ShowLeaderboardUI() {
        // Does nothing while signed out.
        if (IsAuthenticated()) {
            Social.ShowLeaderboardUI();
        }
    }

    public static bool IsLoadingLeaderboardScores(int scenarioId) {
        // Only meaningful while a load for this scenario is pending, because the slot is cleared
        // when each load finishes.
        return leaderboards[scenarioId].loading;
    }

    /// <summary>
    /// Scenario ids index leaderboardIds directly, so scenario 1 uses entry 1. The callback
    /// receives success, the entries and the user's rank (0 if not found). If a load for the
    /// scenario is still running, the call returns without ever invoking the callback.
    /// </summary>
    public static void LoadLeaderboardScores(int scenarioId, bool showErrorOnPrivate, Action<bool, ScoreEntry[], int> callback) {
        ILeaderboard lb = leaderboards[scenarioId];
        // A fresh board is created for every request, because the slot is cleared after each
        // completed load.
        if (lb == null || !lb.loading) {
            leaderboards[scenarioId] = CreateLeaderboard(leaderboardIds[scenarioId]);
            lb = leaderboards[scenarioId];
            Debug.Log("Load scores for lb " + scenarioId);
            // The global load's result is not checked here; it is passed on to
            // ParseLeaderboardScores along with the friends-board outcome.
            lb.LoadScores(result => {
                // Second load covering friends, this week, ranks 1 to 100, scanned only for the
                // local user's own score.
                ILeaderboard localUserLb = CreateLeaderboardForLocalUser(leaderboardIds[scenarioId]);
                localUserLb.LoadScores((bool localResult)=> {
                    // long.MinValue marks "not found", so it cannot raise any score in the max
                    // comparisons of ParseLeaderboardScores.
                    long localUserScore = long.MinValue;
                    if(localResult) {
                        for(int i=0; i<localUserLb.scores.Length; i++) {
                            if(localUserLb.scores[i].userID.CompareTo(Social.localUser.id) == 0) {
                                localUserScore = localUserLb.scores[i].value;
                                break;
                            }
                        }
                        ParseLeaderboardScores(result, scenarioId, showErrorOnPrivate, localUserScore, callback);
                    } else {
                        // When the friends load fails, the global result is discarded and the
                        // caller gets failure with no entries.
                        callback(false, null, 0);
                        leaderboards[scenarioId] = null; // Force reload next time
                    }
                });
            });
        }
    }

    public static void ParseLeaderboardScores(bool result, int scenarioId, bool showErrorOnPrivate, long localUserScore, Action<bool, ScoreEntry[], int> callback) {
        // Reads the board cached for scenarioId, so this must run while that slot still holds the
        // board just loaded.
        ILeaderboard lb = leaderboards[scenarioId];
        Debug.Log("Received " + lb.scores.Length + " scores.");
        ScoreEntry[] scores = null;
        int ownRank = 0;
        if (result) {
            scores = new ScoreEntry[lb.scores.Length];
            for (int i = 0; i < lb.scores.Length; i++) {
                IScore score = lb.scores[i];
                // name temporarily carries the user id. FindUserRank and GetUserIds rely on that,
                // and Social.LoadUsers later replaces it with the display name.
                scores[i] = new ScoreEntry {
                    name = score.userID, // score.userID becomes scores[i].name because Social.LoadUsers(..) seems to be unreliable otherwise.
                    score = score.value
                };
                /// WORK-AROUND - Scores are missing or wrong for some reason, so compare too.
                if (lb.localUserScore.userID.CompareTo(score.userID) == 0) {
                    // The user's entry is raised to the largest of its listed score, the
                    // platform's localUserScore (ignored when 0) and the friends-board score; for
                    // example, listed 900, localUserScore 1200 and friends 1000 gives 1200.
                    if(lb.localUserScore.value > scores[i].score && lb.localUserScore.value != 0) {
                        scores[i].score = lb.localUserScore.value;    
                    }
                    if(localUserScore > scores[i].score) {
                        scores[i].score = localUserScore;
                    }
                }
            }
            // The comparator returns 1 when a is lower, so the sort is descending: [500, 300, 800]
            // becomes [800, 500, 300].
            Array.Sort(scores, delegate(ScoreEntry a, ScoreEntry b) { return (a.score<b.score?1 : a.score>b.score? -1 : 0); });
            // This has to happen before the LoadUsers step, because ranks are found by matching
            // the user ids still held in name.
            ownRank = FindUserRank(scores, lb.localUserScore);
        }
        // Shows the notice when the platform has a nonzero score for the user but reports rank 0,
        // and the user is absent from the fetched list.
        if(result && showErrorOnPrivate && lb.localUserScore.rank == 0 && lb.localUserScore.value != 0 && ownRank == 0) {
            NotificationView.ShowMessage("Your points won't show on the high-score list because your game profile is not public."); // I.e. if it shows rank 0 just post something
        }
        /// WORK-AROUND - Scores are missing sometimes
        if(ownRank == 0 && lb.scores.Length > 0 && lb.localUserScore.rank > 0) {
            ScoreEntry userScoreEntry = new ScoreEntry {
                name = Social.localUser.id,
                score = (localUserScore != long.MinValue && lb.localUserScore.value == 0)?(localUserScore):lb.localUserScore.value
            };
            // With fewer than ten entries the user's entry is appended; with ten or more, it
            // overwrites the last (lowest) entry.
            if(scores.Length < 10) { // If score is 0 results.Length might be < 10
                List<ScoreEntry> tempScores = new List<ScoreEntry>(scores);
                tempScores.Add(userScoreEntry);
                scores = tempScores.ToArray();
            } else {
                scores[scores.Length-1] = userScoreEntry;
            }
            Array.Sort(scores, delegate(ScoreEntry a, ScoreEntry b) { return (a.score<b.score?1 : a.score>b.score? -1 : 0); });
            // A rank above 10 lies outside the fetched top-ten range, so the platform rank is kept
            // (for example 14). Otherwise the position after re-sorting is used.
            if(lb.localUserScore.rank > 10) {
                ownRank = lb.localUserScore.rank;
            } else {
                ownRank = FindUserRank(scores, lb.localUserScore);
            }
        }

        // userIds is null when there are no entries, which skips LoadUsers and calls back
        // directly.
        string[] userIds = GetUserIds(scores);
        if (userIds != null && userIds.Length > 0) {
            Debug.Log("Load users " + userIds.Length);
            /// WORK-AROUND - Users were missing so use name as the userId (which was likely the original intention)
            ///  Load usernames through LoadUsers to retain anonymity
            Social.LoadUsers(userIds, userProfiles => {
                Debug.Log("Received " + userProfiles.Length + " users.");
                for(int i=0; i<scores.Length;i++) {
                    // Only positions below the number of returned profiles are matched against
                    // profiles, and later positions become Player. A matched position without an
                    // id match keeps the user id as its name.
                    if(i < userProfiles.Length) {
                        for(int ii=0; ii<userProfiles.Length; ii++) {
                            if(userProfiles[ii].id.CompareTo(scores[i].name) == 0) {
                                scores[i].name = userProfiles[ii].userName;
                                break;
                            }
                        }
                    } else {
                        scores[i].name = "Player";
                    }
                }
                callback(result, scores, ownRank);
                leaderboards[scenarioId] = null; // Force reload next time
            });
        } else {
            callback(result, scores, ownRank);
            leaderboards[scenarioId] = null; // Force reload next time
        }
    }

    /// <summary>
    /// Returns the 1-based position of the first entry whose name equals the user id, or 0 when
    /// absent. It is only valid while names still hold ids.
    /// </summary>
    static int FindUserRank(ScoreEntry[] scores, IScore user) {
        for(int i=0; i<scores.Length; i++) {
            if(scores[i].name.CompareTo(user.userID) == 0) {
                return i+1; // Rank starts on 1.
            }
        }
        return 0;
    }

    static string[] GetUserIds(ScoreEntry[] scores) {
        string[] userIds = null;
        if (scores != null && scores.Length > 0) {
            userIds = new string[scores.Length];
            for (int i = 0; i < scores.Length; i++) {
                userIds[i] = scores[i].name;
            }
        }
        return userIds;
    }

    /// <summary>
    /// Range(1, 10) starts at rank 1 and takes 10 entries, giving the global all-time top ten.
    /// </summary>
    static ILeaderboard CreateLeaderboard(string id) {
        ILeaderboard lb = Social.CreateLeaderboard();
        lb.id = id;
        lb.range = new Range(1, 10);
        lb.timeScope = TimeScope.AllTime;
        lb.userScope = UserScope.Global;
        return lb;
    }

    /// <summary>
    /// This board is read back only for the local user's score, hence the wider 100-entry range
    /// with a weekly friends-only scope.
    /// </summary>
    static ILeaderboard CreateLeaderboardForLocalUser(string id) {
        ILeaderboard lb = Social.CreateLeaderboard();
        lb.id = id;
        lb.range = new Range(1, 100);
        lb.timeScope = TimeScope.Week;
        lb.userScope = UserScope.FriendsOnly;
        return lb;
    }

    /// <summary>
    /// When signed out, the callback receives false immediately without contacting the service.
    /// </summary>
    public static void ReportScore(int scenarioId, long score, Action<bool> callback) {
        if (IsAuthenticated()) {
            Debug.Log("Report score " + score + " to lb: " + scenarioId);
            Social.Active.ReportScore(score, leaderboardIds[scenarioId], callback);
        } else {
            callback(false);
        }
    }
}
