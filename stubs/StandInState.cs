// Reset of the static state held by the stand-ins and replacements of the outside code other than
// the engine (LeanTween, the ad SDK, TimerBanner, the Amazon store). The engine's reset calls it.
internal static class StandInState
{
    internal static void Reset()
    {
        LeanTween.Reset();
        AMEvents.Ad.Reset();
        TimerBanner.Reset();
        com.amazon.device.iap.cpt.AmazonIapV2Impl.Reset();
    }
}
