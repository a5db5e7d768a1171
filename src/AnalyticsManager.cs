using Analytics;
using UnityEngine;

/// <summary>
/// Hands the game's events to the analytics services.
/// </summary>
public class AnalyticsManager : MonoBehaviour
{
    private static AnalyticsManager s_instance;

    public static AnalyticsManager Instance { get { return s_instance; } }

    public AnalyticsTracker Herocraft { get; private set; } = new AnalyticsTracker("Herocraft");
    public AnalyticsTracker MobileAppTracking { get; private set; } = new AnalyticsTracker("MobileAppTracking");
    public AnalyticsTracker GameAnalytics { get; private set; } = new AnalyticsTracker("GameAnalytics");

    private void Awake()
    {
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
}
