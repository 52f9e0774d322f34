/*
 * Checks the score lists and leaderboards: a ScoreList saved per scenario and shown on the
 * results, high-score and contacts screens, renaming the round's entry, demo mode and the settings
 * toggles across restarts, and Play Games sign-in, submitting and loading. Seed writes a list for
 * scenario 1 and unloads the engine host before any scene runs. Restart starts a new player,
 * optionally signed in as the given user, on the same data folder.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScoreTests : SceneTest
{
    static void Seed(params (string name, float score)[] entries)
    {
        // A last argument of -1 adds a new entry; the email, phone and company are made from the
        // name.
        var list = new ScoreList(ScenarioInfo.ScenarioId.Scenario1);
        foreach (var (name, score) in entries)
            list.AddScore(name, name + "@example.com", "555", name + " Inc", score, -1);
        list.SaveScoreList();
        EngineHost.Unload();
    }

    [Fact]
    public void ResultsShowTheScoreTheListAndLaterTheStars()
    {
        Seed(("Bob", 300000f), ("Cid", 1000f));
        string screen = FillTank(1, 2, 3);
        screen = Run("wait 3");
        // 224022 falls between Bob's 300000 and Cid's 1000, so the round's entry is second and
        // marked in #FFBB24.
        Assert.Contains("TitleText: GREAT SUCCESS\nScoreText:  $224022 (green)\n", screen);
        Assert.Contains("PlayerName: 1. Bob\nScore:  $300000\nPlayerName: 2. Player (#FFBB24)\nScore:  $224022 (#FFBB24)\nPlayerName: 3. Cid\n", screen);
        // The stars are not shown 14.5 s into the results but appear within the next second.
        Assert.DoesNotContain("<RatingIcons>", Run("wait 14.5"));
        Assert.Equal(2, Count(Run("wait 1"), "<RatingIcons>"));
    }

    [Fact]
    public void RenamingReplacesThisRoundsEntry()
    {
        FillTank(1, 2, 3);
        string screen = Run("wait 3", "click RenameButton");
        Assert.Contains("NameInput: Player\n[OkButton]\n", screen);
        screen = Run("type NameInput Alice", "click OkButton");
        Assert.Contains("PlayerName: 1. Alice (#FFBB24)\nScore:  $224022 (#FFBB24)\n[ContinueButton]", screen);
        // Renaming replaces the entry rather than adding one, so the list holds a single row.
        Assert.Single(Object.FindObjectOfType<ScoreView>().GetActiveScoreList().GetScoreList());
        Assert.Contains("[StartButton]", Run("click ContinueButton"));
    }

    [Fact]
    public void HighScoresOpenFromTheStartScreen()
    {
        Seed(("Bob", 300000f));
        string screen = Run("click OkButton", "click HighscoreButton");
        Assert.Contains("LevelName: 1. US Regular Conventional\nTitleText: HIGH SCORES\nPlayerName: 1. Bob\n", screen);
        Assert.Contains("[StartButton]", Run("back"));
        Assert.Contains("[StartButton]", Run("click HighscoreButton", "click ContinueButton"));
    }

    [Fact]
    public void ContactsListTheDetailsAndKeepTheToggles()
    {
        Seed(("Bob", 300000f), ("Cid", 1000f));
        string screen = Run("click OkButton", "click HighscoreButton", "click ContactsButton");
        // The list is one text line with escaped line breaks, and each row gives rank, name,
        // email, phone, company and score.
        Assert.Contains("ScoreList: 1. Bob, Bob@example.com, 555, Bob Inc, 300000\\n2. Cid, Cid@example.com, 555, Cid Inc, 1000\\n", screen);
        Assert.Contains("EnableContacts: off\nEnableLeaderboards: off\n", screen);
        Run("toggle EnableContacts", "toggle EnableLeaderboards");
        // The toggles survive Restart, which keeps the data folder, and they set DemoMode and
        // GlobalLeaderboards.
        Restart();
        screen = Run("click HighscoreButton", "click ContactsButton");
        Assert.True(GameSettings.DemoMode);
        Assert.True(GameSettings.GlobalLeaderboards);
        Assert.Contains("EnableContacts: on\nEnableLeaderboards: on\n", screen);
        Assert.DoesNotContain("ScoreList:", Run("click ExitButton"));
    }

    [Fact]
    public void DemoModeAsksForContactDetails()
    {
        GameSettings.instance.EnableDemoMode(true);
        EngineHost.Unload();
        FillTank(1, 2, 3);
        // In demo mode the rename dialog also takes email, phone and company.
        Run("wait 3", "click RenameButton", "type NameInput Ann", "type EmailInput ann@example.com", "type PhoneInput 123", "type CompanyInput Acme");
        string screen = Run("click OkButton", "click ContactsButton");
        Assert.Contains("ScoreList: 1. Ann, ann@example.com, 123, Acme, 224022\\n", screen);
    }

    [Fact]
    public void GlobalLeaderboardsJoinTwoUsersOnOneBoard()
    {
        GameSettings.instance.EnableGlobalLeaderboards(true);
        Restart("alice");
        Assert.DoesNotContain("Authentication failed", Run("show"));
        FillTank(1, 2, 3);
        // The global board shows Loading... first, then the signed-in user's score.
        Assert.Contains("PlayerName: Loading...", Run("wait 3"));
        Assert.Contains("PlayerName: 1. alice (#FFBB24)\nScore:  $224022 (#FFBB24)\n", Run("wait 15"));

        // Bob's lower round, from buttons 1 and 2, lands second on the same board as alice.
        Restart("bob");
        FillTank(1, 2);
        string screen = Run("wait 18");
        Assert.Contains("PlayerName: 1. alice\nScore:  $224022\nPlayerName: 2. bob (#FFBB24)\n", screen);
        screen = Run("click ContinueButton", "click HighscoreButton");
        Assert.Contains("TitleText: HIGH SCORES\nPlayerName: 1. alice\nScore:  $224022\nPlayerName: 2. bob (#FFBB24)\n", screen);
    }

    [Fact]
    public void SignedOutTheScoresCannotBeSentNorLoaded()
    {
        GameSettings.instance.EnableGlobalLeaderboards(true);
        EngineHost.Unload();
        // With no PLAYGAMES_USER set, sign-in fails, and later both sending and loading scores
        // report errors.
        Assert.Contains("Label: Authentication failed,", Run("show"));
        Run("click OkButton");
        FillTank(1, 2, 3);
        Assert.Contains("Label: Error occurred while trying to submit score", Run("wait 3"));
        Assert.Contains("Label: Error occurred while trying to load global leaderboards", Run("click OkButton", "wait 15"));
    }

    [Fact]
    public void ComingBackSignedOutRetriesTheSignIn()
    {
        Assert.Contains("Label: Authentication failed,", Run("show"));
        // Each resume retries the sign-in, which succeeds once a user is set.
        Assert.Contains("Label: Authentication failed,", Run("click OkButton", "pause", "resume"));
        Run("pause");
        System.Environment.SetEnvironmentVariable("PLAYGAMES_USER", "alice");
        Assert.DoesNotContain("Authentication failed", Run("resume"));
        Assert.True(Leaderboards.IsAuthenticated());
    }

    [Fact]
    public void ScoreListKeepsTheTenBestInOrderAndReplacesByPosition()
    {
        var list = new ScoreList(ScenarioInfo.ScenarioId.Scenario2);
        // AddScore returns the index taken: 300 goes above 100 at index 0, and 200 goes between
        // them at index 1.
        Assert.Equal(0, list.AddScore("a", "", "", "", 100f, -1));
        Assert.Equal(0, list.AddScore("b", "", "", "", 300f, -1));
        Assert.Equal(1, list.AddScore("c", "", "", "", 200f, -1));
        for (int i = 0; i < 7; i++)
            list.AddScore("x", "", "", "", 400f + i, -1);
        // With ten entries, 50 is below all of them and is refused with -1, while 150 beats 100,
        // takes index 9 and pushes 100 out.
        Assert.Equal(-1, list.AddScore("low", "", "", "", 50f, -1));
        Assert.Equal(9, list.AddScore("mid", "", "", "", 150f, -1));
        Assert.Equal(new[] { 406f, 405f, 404f, 403f, 402f, 401f, 400f, 300f, 200f, 150f }, list.GetScoreList().Select(e => e.score));

        // A position of 8 replaces that entry's details but keeps its score of 200, and the length
        // stays 10.
        Assert.Equal(8, list.AddScore("renamed", "r@example.com", "1", "R", 0f, 8));
        Assert.Equal(10, list.GetScoreList().Length);
        Assert.Equal("renamed", list.GetScoreList()[8].name);
        Assert.Equal(200f, list.GetScoreList()[8].score);

        list.SaveScoreList();
        EngineHost.Unload();
        var read = new ScoreList(ScenarioInfo.ScenarioId.Scenario2);
        read.LoadScoreList();
        Assert.Equal(list.GetScoreList().Select(e => e.name + e.email + e.score), read.GetScoreList().Select(e => e.name + e.email + e.score));
    }
}
