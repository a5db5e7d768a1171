namespace Assets.Scripts.Achievements
{
    /// <summary>
    /// The achievements that AchievementsValues holds targets for; the value is the network's id.
    /// </summary>
    public enum Achievements
    {
        Ach01TalkedCharacters = 1,
        Ach02ZombieKilled,
        Ach03EnergyEarned,
        Ach04BonusesApplied,
        Ach05SpamUsed,
        Ach06CoinsCollected,
        Ach07AmmoCollected,
        Ach08BonusesApplied,
        Ach09OpenLocations,
        Ach10SpamUsed,
        Ach11ZombieKilled,
        Ach12ZombieKilled,
        Ach13AmmoSpent
    }

    public enum ScoreTables
    {
        Score = 1
    }
}
