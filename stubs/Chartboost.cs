// Stand-in for the Chartboost ad service, which can't be had: a cached interstitial is displayed then
// dismissed; a cache request fails when the service has no ad to serve, as AdAvailable says.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public enum CBImpressionError
    {
        NoAdFound
    }

    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        private readonly string m_name;

        private CBLocation(string name)
        {
            m_name = name;
        }

        public override string ToString()
        {
            return m_name;
        }
    }

    public static class Chartboost
    {
        private static readonly HashSet<CBLocation> s_cached = new HashSet<CBLocation>();

        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;

        public static bool AdAvailable { get; set; } = true;

        public static bool hasInterstitial(CBLocation location)
        {
            return s_cached.Contains(location);
        }

        /// <summary>
        /// Caching succeeds or fails at once inside the call, and a success raises no event here;
        /// the real SDK loads in the background and reports later through its delegates.
        /// </summary>
        public static void cacheInterstitial(CBLocation location)
        {
            if (AdAvailable)
            {
                s_cached.Add(location);
            }
            else
            {
                didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
            }
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!s_cached.Remove(location))
            {
                didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
                return;
            }
            didDisplayInterstitial?.Invoke(location);
            didDismissInterstitial?.Invoke(location);
        }

        internal static void Reset()
        {
            s_cached.Clear();
            AdAvailable = true;
        }
    }
}
