// Stand-in for the Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): a sign-in and
// leaderboard service, not rebuilt. Sign-in takes the user that PLAYGAMES_USER names and fails
// when it is unset; PLAYGAMES_PRIVATE set makes that user's profile private. The boards are kept
// in playgames.txt in the data folder (GAME_DATA_DIR), so rounds played as different users meet
// on one board. Time and user scopes are not told apart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        readonly LocalUser user = new LocalUser();

        public static bool DebugLogEnabled { get; set; }
        /// <summary>
        /// The configuration argument is ignored in this stub, which starts a fresh platform
        /// regardless, while the plugin keeps the configuration for the platform it creates.
        /// </summary>
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) => instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = instance ?? (instance = new PlayGamesPlatform());
            return instance;
        }

        public ILocalUser localUser => user;
        public ILeaderboard CreateLeaderboard() => new Leaderboard(user);

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                callback(false);
                return;
            }
            var boards = Boards.Read();
            var key = (board, user.id);
            if (!boards.scores.TryGetValue(key, out long best) || score > best)
                boards.scores[key] = score;
            boards.Write();
            callback(true);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            var known = new HashSet<string>(Boards.Read().scores.Keys.Select(k => k.user)) { user.id };
            callback(userIDs.Where(known.Contains).Select(id => (IUserProfile)new Profile(id)).ToArray());
        }

        public void ShowLeaderboardUI()
        {
            // Writes every stored score to standard output, grouped by board and best first within
            // each board, including users with private profiles; the plugin opens its own
            // leaderboard screen instead.
            foreach (var entry in Boards.Read().scores.OrderBy(e => e.Key.board).ThenByDescending(e => e.Value))
                Console.WriteLine(entry.Key.board + " " + entry.Key.user + " " + entry.Value);
        }
    }

    /// <summary>Each user's best score on each board, and on lines of their own the users whose profile is private.</summary>
    class Boards
    {
        static string Path => PlayerPrefs.DataFile("playgames.txt");

        public readonly Dictionary<(string board, string user), long> scores = new Dictionary<(string, string), long>();
        public readonly HashSet<string> hidden = new HashSet<string>();

        public static Boards Read()
        {
            var boards = new Boards();
            foreach (var p in File.Exists(Path) ? File.ReadAllLines(Path).Select(line => line.Split('\t')) : new string[0][])
            {
                if (p.Length == 3)
                    boards.scores[(p[0], p[1])] = long.Parse(p[2]);
                else if (p.Length == 2 && p[0] == "private")
                    boards.hidden.Add(p[1]);
            }
            return boards;
        }

        public void Write()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
            File.WriteAllLines(Path, scores.Select(e => e.Key.board + "\t" + e.Key.user + "\t" + e.Value).Concat(hidden.Select(u => "private\t" + u)));
        }
    }

    class Profile : IUserProfile
    {
        public Profile(string id) { this.id = id; }
        public string id { get; }
        public string userName => id;
    }

    class LocalUser : ILocalUser
    {
        public string id { get; private set; } = "";
        public string userName => id;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            id = Environment.GetEnvironmentVariable("PLAYGAMES_USER") ?? "";
            authenticated = id.Length > 0;
            var boards = Boards.Read();
            bool hide = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PLAYGAMES_PRIVATE"));
            if (authenticated && (hide ? boards.hidden.Add(id) : boards.hidden.Remove(id)))
                boards.Write();
            callback(authenticated);
        }
    }

    class Score : IScore
    {
        public string userID { get; set; }
        public long value { get; set; }
        public int rank { get; set; }
    }

    class Leaderboard : ILeaderboard
    {
        readonly LocalUser user;
        public Leaderboard(LocalUser user) { this.user = user; }

        public string id { get; set; }
        public Range range { get; set; } = new Range(1, 10);
        public TimeScope timeScope { get; set; }
        public UserScope userScope { get; set; }
        /// <summary>
        /// Always false in this stub because LoadScores finishes before it returns, whereas the
        /// plugin loads asynchronously and reports true until the scores arrive.
        /// </summary>
        public bool loading => false;
        public IScore[] scores { get; private set; } = new IScore[0];
        public IScore localUserScore { get; private set; }

        /// <summary>
        /// Fills scores for the range, best first with ranks and without private profiles, and the
        /// local user's own score (rank 0 when it isn't listed, value 0 when there is none).
        /// </summary>
        public void LoadScores(Action<bool> callback)
        {
            if (!user.authenticated)
            {
                callback(false);
                return;
            }
            var boards = Boards.Read();
            var all = boards.scores.Where(e => e.Key.board == id && !boards.hidden.Contains(e.Key.user)).OrderByDescending(e => e.Value)
                .Select((e, i) => new Score { userID = e.Key.user, value = e.Value, rank = i + 1 }).ToList();
            scores = all.Skip(range.from - 1).Take(range.count).ToArray();
            boards.scores.TryGetValue((id, user.id), out long best);
            localUserScore = all.FirstOrDefault(s => s.userID == user.id) ?? new Score { userID = user.id, value = best };
            callback(true);
        }
    }
}
