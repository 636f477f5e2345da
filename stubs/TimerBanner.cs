// Stand-in of the ad SDK's TimerBanner (the timer that allows an interstitial now and then): a
// plain singleton holding the flag.
public class TimerBanner
{
    private static TimerBanner _instance;

    public static TimerBanner instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TimerBanner();
            }
            return _instance;
        }
    }

    /// <summary>Whether the timer allows an interstitial now.</summary>
    public bool canOpenBanner = true;

    internal static void Reset()
    {
        _instance = null;
    }
}
