/*
 * Keeps achievement progress as percentages and leaderboard scores in local storage, and copies
 * them to a social network once a login succeeds. Start registers the login and sync callbacks,
 * then asks InternetChecker for connectivity; a positive answer calls Login, and a later resume
 * while still logged out checks again. LoginCB uploads every achievement with progress above zero
 * in one batch, then submits each positive score. Values that arrive through SyncAchievementsCB
 * overwrite the stored progress. The public update methods always write locally first and send at
 * once only while m_socialNetworkLogined is true.
 */
using HeroCraftSDK.API;
using HeroCraftSDK.Extern.DataTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Achievements
{
    public class AchievementsManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first Awake and exposed through Instance.
        /// </summary>
        private static AchievementsManager s_instance;

        /// <summary>
        /// Enum values are joined to these prefixes by string concatenation, which uses the enum
        /// name, so each achievement or score table gets its own key such as the prefix followed by
        /// the value name.
        /// </summary>
        private const string c_achProgressKey = "AchievementProgress:";
        private const string c_scoreKey = "ScoreTable:";

        /// <summary>
        /// Progress is stored as a percentage, and once the stored value reaches this number
        /// SyncAchievement no longer changes or sends it.
        /// </summary>
        private const int c_achProgressCompleted = 100;

        /// <summary>
        /// Written only by LoginCB. While false, updates stay local until the next successful login
        /// uploads them.
        /// </summary>
        private bool m_socialNetworkLogined;

        [SerializeField] private AchievementsValues m_achievementsValues = new AchievementsValues();

        public AchievementsValues AchievementsValues { get { return m_achievementsValues; } }

        public static AchievementsManager Instance { get { return s_instance; } }

        private void Awake()
        {
            // Unity's object-to-bool conversion is true while the stored instance exists and is
            // not destroyed. A second manager only logs; it is not destroyed, and Instance keeps
            // pointing at the first.
            if (s_instance)
            {
                Debug.LogError($"Attempt to initialize singleton {name} second time.");
            }
            else
            {
                s_instance = this;

                DontDestroyOnLoad(gameObject);
            }
        }

        private void OnInternetCheckCompleted(bool isInternetAvailable)
        {
            if (isInternetAvailable)
            {
                Login();
            }
        }

        void Start()
        {
            // The callbacks are registered before the connectivity check can start a login, so the
            // login result always has a handler.
            SocialNetwork.SetLoginCB(LoginCB);
            SocialNetwork.SetSyncAchievementsCB(SyncAchievementsCB);

            SingletonSimple<InternetChecker>.Instance.Check(OnInternetCheckCompleted);
        }

        /// <summary>
        /// Called with pause false when the app resumes, which retries the login after a failed or
        /// skipped attempt.
        /// </summary>
        private void OnApplicationPause(bool pause)
        {
            if (!m_socialNetworkLogined && !pause)
                SingletonSimple<InternetChecker>.Instance.Check(OnInternetCheckCompleted);
        }

        void Login()
        {
            // Premium games never log in, so the flag stays false and nothing is sent.
            if (GameManager.IsPremium)
                return;

            if (!SocialNetwork.NetworkSupported(PlatformSpecific.SocialNetworkProfiler))
            {
                Debug.LogErrorFormat("Login failed, network {0} non-supported", PlatformSpecific.SocialNetworkProfiler);
                return;
            }

            SocialNetwork.Login(PlatformSpecific.SocialNetworkProfiler, null);
        }

        void LoginCB(ErrorCodes error, byte[] tag)
        {
            if (error == ErrorCodes.All_OK)
            {
                Debug.LogFormat("Login network successful");

                m_socialNetworkLogined = true;

                var achValues = from Achievements n in Enum.GetValues(typeof(Achievements)) select n;

                Dictionary<int, int> savedAchievments = new Dictionary<int, int>();

                foreach (var value in achValues)
                {
                    int achProgress = GetAchivementProgress(value);

                    // Achievements never stored read back as 0 and are left out of the upload.
                    if (achProgress > 0)
                        savedAchievments.Add((int)value, achProgress);
                }

                SocialNetwork.SyncAchievements(PlatformSpecific.SocialNetworkProfiler, savedAchievments, null);

                var scoreTables = from ScoreTables n in Enum.GetValues(typeof(ScoreTables)) select n;

                foreach (var value in scoreTables)
                {
                    int score = GetScore(value);

                    if(score > 0)
                        SocialNetwork.SubmitScores((int)value, score, PlatformSpecific.SocialNetworkProfiler, null);
                }
            }
            else
            {
                Debug.LogErrorFormat("Login network failed");

                m_socialNetworkLogined = false;
            }
        }

        /// <summary>
        /// Each returned value replaces local progress directly, whether it is higher or lower.
        /// </summary>
        void SyncAchievementsCB(ErrorCodes error, Dictionary<int, int> achievements, byte[] tag)
        {
            if (error != ErrorCodes.All_OK)
                return;

            foreach (var achievment in achievements)
            {
                Achievements ach = (Achievements)achievment.Key;

                SetAchievementProgress(ach, achievment.Value);
            }
        }

        /// <summary>
        /// Converts a count into a percentage; for example, 7 of 20 gives 0.35 * 100 = 35. Casting
        /// to int truncates, so 199 of 200 gives 99, not 100.
        /// </summary>
        public void SyncAchievement(Achievements achievement, int currentValue, int targetValue)
        {
            if (GameManager.IsPremium)
                return;

            int achProgress = GetAchivementProgress(achievement);

            // Completed achievements are frozen, so a later lower count can't reduce them.
            if (achProgress >= c_achProgressCompleted)
                return;

            int progressValue = (int)(((double)currentValue / targetValue) * 100);

            // Caps overshoot, for example 25 of 20 gives 125, which is stored as 100.
            if (progressValue > c_achProgressCompleted)
                progressValue = c_achProgressCompleted;

            SetAchievementProgress(achievement, progressValue);

            // When logged out, the value is uploaded later by LoginCB's batch.
            if (m_socialNetworkLogined)
            {
                Dictionary<int, int> achDictionary = new Dictionary<int, int> { { (int)achievement, progressValue } };

                SocialNetwork.SyncAchievements(PlatformSpecific.SocialNetworkProfiler, achDictionary, null);
            }
        }

        /// <summary>
        /// Keeps a running count under the caller's own key. Example: stored 8, delta 3, target 10
        /// gives 11, capped to 10 and saved, then 10 of 10 becomes 100%.
        /// </summary>
        public void SyncAchievement(Achievements achievement, int deltaValue, int targetValue, string playerPrefsKey)
        {
            if (GameManager.IsPremium)
                return;

            int currentValue = PlayerPrefs.GetInt(playerPrefsKey, 0) + deltaValue;

            if (currentValue > targetValue)
                currentValue = targetValue;

            PlayerPrefs.SetInt(playerPrefsKey, currentValue);

            SyncAchievement(achievement, currentValue, targetValue);
        }

        /// <summary>
        /// Used for one-step achievements: 1 of 1 always maps to 100.
        /// </summary>
        public void SyncAchievement(Achievements achievement)
        {
            if (GameManager.IsPremium)
                return;

            // задачу на 100% сразу присваиваем
            SyncAchievement(achievement, 1, 1);
        }

        /// <summary>
        /// The delta is added to the stored total, and the network receives the new total, not the
        /// delta.
        /// </summary>
        public void SubmitScore(ScoreTables scoreTable, int scoreDelta)
        {
            if (GameManager.IsPremium)
                return;

            int resultScore = GetScore(scoreTable) + scoreDelta;

            SetScore(scoreTable, resultScore);

            if (m_socialNetworkLogined)
                SocialNetwork.SubmitScores((int)scoreTable, resultScore, PlatformSpecific.SocialNetworkProfiler, null);
        }

        private int GetAchivementProgress(Achievements achievement)
        {
            return PlayerPrefs.GetInt(c_achProgressKey + achievement, 0);
        }

        private void SetAchievementProgress(Achievements achievement, int progress)
        {
            PlayerPrefs.SetInt(c_achProgressKey + achievement, progress);
        }

        /// <summary>
        /// Scores use ZPlayerPrefs rather than PlayerPrefs. They default to 0, so LoginCB skips
        /// tables that were never scored.
        /// </summary>
        private int GetScore(ScoreTables scoreTable)
        {
            return ZPlayerPrefs.GetInt(c_scoreKey + scoreTable, 0, true);
        }

        private void SetScore(ScoreTables scoreTable, int score)
        {
            ZPlayerPrefs.SetInt(c_scoreKey + scoreTable, score, true);
        }
    }
}
