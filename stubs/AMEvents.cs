// Stand-in of the AM ad SDK's AMEvents API (interstitials, banner, cross promotion): no ads are
// shown; each call logs what it was asked.
using System;
using UnityEngine;

namespace AMEvents
{
    public static class Ad
    {
        private static Action crossClicked;

        /// <summary>Raised when the SDK's cross-promotion banner is clicked (never, here).</summary>
        public static event Action CrossClicked
        {
            add { crossClicked += value; }
            remove { crossClicked -= value; }
        }

        /// <summary>Raised when disabling ads has finished, with whether it succeeded.</summary>
        public static event Action<bool> FinishDisableAd;

        public static void EnableCross(bool enable)
        {
            Debug.Log("[ads] EnableCross " + enable);
        }

        internal static void RaiseFinishDisableAd(bool success)
        {
            if (FinishDisableAd != null)
            {
                FinishDisableAd(success);
            }
        }

        internal static void Reset()
        {
            crossClicked = null;
            FinishDisableAd = null;
            Banner.adDisabled = false;
        }

        public static class Interstitial
        {
            public static void ShowInterstitial()
            {
                Debug.Log("[ads] ShowInterstitial");
            }

            public static void ShowMandatoryInterstitial()
            {
                Debug.Log("[ads] ShowMandatoryInterstitial");
            }

            /// <summary>No interstitial is ever loaded.</summary>
            public static bool IsInterstitialLoaded()
            {
                return false;
            }
        }

        public static class Banner
        {
            internal static bool adDisabled;

            /// <summary>No banner is shown: its height in pixels is 0.</summary>
            public static float GetBannerHeight()
            {
                return 0f;
            }

            public static bool IsAdDisabled()
            {
                return adDisabled;
            }

            /// <summary>Turns ads off and reports it through FinishDisableAd(true).</summary>
            public static void DisableAd()
            {
                Debug.Log("[ads] DisableAd");
                adDisabled = true;
                RaiseFinishDisableAd(true);
            }
        }
    }
}
