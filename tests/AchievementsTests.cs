/*
 * Exercises AchievementsManager against stub Unity and social-network services. Each test sets
 * reachability, spawns the manager and runs one engine frame so it starts. It then checks local
 * progress in PlayerPrefs, scores in ZPlayerPrefs and what the stub network received. Login and
 * upload happen at start or on resume, so the tests flip reachability and call Engine.Pause to
 * drive them.
 */
using System.Collections.Generic;
using Assets.Scripts.Achievements;
using HeroCraftSDK.API;
using UnityEngine;
using Xunit;

public class AchievementsTests : EngineTest
{
    /// <summary>
    /// Snapshot of what the stub network holds for the profiler platform, keyed by the enum's int
    /// value; an empty dictionary means nothing was sent.
    /// </summary>
    private static Dictionary<int, int> NetworkAchievements { get { return SocialNetwork.Achievements(PlatformSpecific.SocialNetworkProfiler); } }
    private static Dictionary<int, int> NetworkScores { get { return SocialNetwork.Scores(PlatformSpecific.SocialNetworkProfiler); } }

    /// <summary>
    /// Local progress is stored per achievement as a percentage, under the key prefix followed by
    /// the enum name.
    /// </summary>
    private static int Progress(Achievements achievement)
    {
        return PlayerPrefs.GetInt("AchievementProgress:" + achievement);
    }

    /// <summary>
    /// Reachability has to be set before the frame runs, because the manager chooses whether to log
    /// in when it starts.
    /// </summary>
    private static AchievementsManager StartManager(bool internet)
    {
        Application.internetReachability = internet ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        AchievementsManager manager = Spawn<AchievementsManager>();
        Engine.Frame();
        return manager;
    }

    [Fact]
    public void ProgressIsComputedKeptAndSentOnlyWhileLoggedIn()
    {
        AchievementsManager manager = StartManager(false);
        // 3 of a total of 10 is stored as 30 percent.
        manager.SyncAchievement(Achievements.Ach01TalkedCharacters, 3, 10);
        Assert.Equal(30, Progress(Achievements.Ach01TalkedCharacters));
        manager.SyncAchievement(Achievements.Ach02ZombieKilled, 12, 10);
        // 12 of 10 is capped at 100, and the later, lower value of 1 does not bring it down.
        manager.SyncAchievement(Achievements.Ach02ZombieKilled, 1, 10);
        Assert.Equal(100, Progress(Achievements.Ach02ZombieKilled));
        // With a key, each value adds to the count stored under that key: 9 plus 5 is capped at
        // the total of 10, which gives 100 percent.
        manager.SyncAchievement(Achievements.Ach03EnergyEarned, 9, 10, "Energy");
        manager.SyncAchievement(Achievements.Ach03EnergyEarned, 5, 10, "Energy");
        Assert.Equal(10, PlayerPrefs.GetInt("Energy"));
        Assert.Equal(100, Progress(Achievements.Ach03EnergyEarned));
        // While offline nothing reaches the network, although local progress is still kept.
        Assert.Empty(NetworkAchievements);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Resuming with the network up logs in, and after that a call with no counts sends 100
        // percent.
        Engine.Pause(false);
        manager.SyncAchievement(Achievements.Ach04BonusesApplied);
        Assert.Equal(100, NetworkAchievements[(int)Achievements.Ach04BonusesApplied]);
    }

    [Fact]
    public void ScoresAddUpInZPlayerPrefsAndTheTotalIsSubmitted()
    {
        ZPlayerPrefs.Init(new[] { "key" });
        AchievementsManager manager = StartManager(true);
        // Each submission adds to the stored total, so 5 plus 7 gives 12, and the network receives
        // that running total rather than the last value.
        manager.SubmitScore(ScoreTables.Score, 5);
        manager.SubmitScore(ScoreTables.Score, 7);

        Assert.Equal(12, ZPlayerPrefs.GetInt("ScoreTable:Score", 0, true));
        Assert.Equal(12, NetworkScores[(int)ScoreTables.Score]);
    }

    [Fact]
    public void LoginSendsSavedProgressAndScoresAndNetworkValuesComeBack()
    {
        // Progress and a score saved before start, plus a value already on the network, set up a
        // merge in both directions at login.
        PlayerPrefs.SetInt("AchievementProgress:Ach05SpamUsed", 40);
        ZPlayerPrefs.SetInt("ScoreTable:Score", 7, true);
        SocialNetwork.Login(PlatformSpecific.SocialNetworkProfiler, null);
        SocialNetwork.SyncAchievements(PlatformSpecific.SocialNetworkProfiler, new Dictionary<int, int> { { (int)Achievements.Ach06CoinsCollected, 60 } }, null);

        StartManager(true);

        // Login uploads local progress and scores and copies network progress down, so both sides
        // end up holding 40 and 60.
        Assert.Equal(new Dictionary<int, int> { { (int)Achievements.Ach05SpamUsed, 40 }, { (int)Achievements.Ach06CoinsCollected, 60 } }, NetworkAchievements);
        Assert.Equal(7, NetworkScores[(int)ScoreTables.Score]);
        Assert.Equal(60, Progress(Achievements.Ach06CoinsCollected));
    }

    [Fact]
    public void FailedLoginStaysOfflineAndRetriesOnResume()
    {
        SocialNetwork.LoginSucceeds = false;
        AchievementsManager manager = StartManager(true);
        // A failed login is logged and leaves the manager offline, so the progress recorded next
        // is not sent.
        Assert.Contains("Login network failed", Log);
        manager.SyncAchievement(Achievements.Ach07AmmoCollected);
        Assert.Empty(NetworkAchievements);

        SocialNetwork.LoginSucceeds = true;
        // Pausing alone does not retry; only resuming does, and that retry sends the progress
        // recorded while offline.
        Engine.Pause(true);
        Assert.Empty(NetworkAchievements);
        Engine.Pause(false);
        Assert.Equal(100, NetworkAchievements[(int)Achievements.Ach07AmmoCollected]);
    }

    [Fact]
    public void PremiumChangesNothing()
    {
        // Premium players skip achievements entirely: no local progress, no stored score and no
        // login attempt.
        GameManager.IsPremium = true;
        AchievementsManager manager = StartManager(true);
        manager.SyncAchievement(Achievements.Ach08BonusesApplied);
        manager.SubmitScore(ScoreTables.Score, 5);

        Assert.Equal(0, Progress(Achievements.Ach08BonusesApplied));
        Assert.Equal(0, ZPlayerPrefs.GetInt("ScoreTable:Score", 0, true));
        Assert.DoesNotContain("Login network", Log);
    }
}
