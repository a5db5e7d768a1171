/*
 * Holds a set of integer values that Unity serializes from the inspector or scene data. Each value
 * is a private serialized field with a get-only property, so code can read these numbers but only
 * Unity serialization sets them.
 */
using UnityEngine;

namespace Assets.Scripts.Achievements
{
    /// <summary>
    /// Serializable lets Unity store this object inline as the m_achievementsValues field of
    /// AchievementsManager, which exposes it through its AchievementsValues property.
    /// </summary>
    [System.Serializable]
    public class AchievementsValues
    {
        /// <summary>
        /// SerializeField makes Unity save and show the private field, while the property keeps it
        /// read-only for other code.
        /// </summary>
        [SerializeField]
        private int m_ach01TalkedCharacters;
        public int Ach01TalkedCharacters { get { return m_ach01TalkedCharacters; } }

        [SerializeField]
        private int m_ach02ZombieKilled;
        public int Ach02ZombieKilled { get { return m_ach02ZombieKilled; } }

        [SerializeField]
        private int m_ach03EnergyEarned;
        public int Ach03EnergyEarned { get { return m_ach03EnergyEarned; } }

        [SerializeField]
        private int m_ach04BonusesApplied;
        public int Ach04BonusesApplied { get { return m_ach04BonusesApplied; } }

        [SerializeField]
        private int m_ach05SpamUsed;
        public int Ach05SpamUsed { get { return m_ach05SpamUsed; } }

        [SerializeField]
        private int m_ach06CoinsCollected;
        public int Ach06CoinsCollected { get { return m_ach06CoinsCollected; } }

        [SerializeField]
        private int m_ach07AmmoCollected;
        public int Ach07AmmoCollected { get { return m_ach07AmmoCollected; } }

        /// <summary>
        /// Fields whose names share a suffix, such as the BonusesApplied, SpamUsed and ZombieKilled
        /// pairs, are separate values told apart only by their number.
        /// </summary>
        [SerializeField]
        private int m_ach08BonusesApplied;
        public int Ach08BonusesApplied { get { return m_ach08BonusesApplied; } }

        [SerializeField]
        private int m_ach09OpenLocations;
        public int Ach09OpenLocations { get { return m_ach09OpenLocations; } }

        [SerializeField]
        private int m_ach10SpamUsed;
        public int Ach10SpamUsed { get { return m_ach10SpamUsed; } }

        [SerializeField]
        private int m_ach11ZombieKilled;
        public int Ach11ZombieKilled { get { return m_ach11ZombieKilled; } }

        [SerializeField]
        private int m_ach12ZombieKilled;
        public int Ach12ZombieKilled { get { return m_ach12ZombieKilled; } }

        [SerializeField]
        private int m_ach13AmmoSpent;
        public int Ach13AmmoSpent { get { return m_ach13AmmoSpent; } }
    }
}
