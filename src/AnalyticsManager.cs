using Analytics;

/// <summary>
/// Hands the game's events to the analytics services.
/// </summary>
public class AnalyticsManager : Singleton<AnalyticsManager, SingletoPolicyCreate>
{
    public AnalyticsTracker Herocraft { get; private set; } = new AnalyticsTracker("Herocraft");
    public AnalyticsTracker MobileAppTracking { get; private set; } = new AnalyticsTracker("MobileAppTracking");
    public AnalyticsTracker GameAnalytics { get; private set; } = new AnalyticsTracker("GameAnalytics");
}
