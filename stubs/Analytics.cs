// Stand-in for the analytics services (the maker's tracker, MobileAppTracking and GameAnalytics), which
// can't be had: each event is written to the log with its service and values.
using UnityEngine;

namespace Analytics
{
    public class AnalyticsTracker
    {
        private readonly string m_service;

        public AnalyticsTracker(string service)
        {
            m_service = service;
        }

        public void PurchaseEvent(string productName, double price, string currencyCode)
        {
            Debug.LogFormat("{0}: purchase {1}, {2} {3}", m_service, productName, price, currencyCode);
        }

        public void PurchaseEvent(string productName, double price, string currencyCode, string productType, string cartType)
        {
            Debug.LogFormat("{0}: purchase {1}, {2} {3}, type {4}, cart {5}", m_service, productName, price, currencyCode, productType, cartType);
        }

        public void AdsShownEvent()
        {
            Debug.LogFormat("{0}: ad shown", m_service);
        }
    }
}
