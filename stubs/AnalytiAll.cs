// Stand-in of the AnalytiAll analytics SDK: events are only logged.
using UnityEngine;

namespace AnalytiAll
{
    public static class EventManager
    {
        public static void ButtonClick(string buttonName)
        {
            Debug.Log("[analytics] ButtonClick " + buttonName);
        }

        public static void InappPurchaseCompleted(string productName)
        {
            Debug.Log("[analytics] InappPurchaseCompleted " + productName);
        }

        public static void InappPurchaseFailed(string productName)
        {
            Debug.Log("[analytics] InappPurchaseFailed " + productName);
        }
    }
}
