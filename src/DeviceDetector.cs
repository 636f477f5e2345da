/*
 * Classifies the running platform into a device label string. Android is split into phone or
 * tablet by the shorter physical screen side in inches, and Windows players by the cached desktop
 * check. checkIfDesktop runs once; its answer is stored in a nullable field and reused by
 * isDesktop.
 */
using UnityEngine;

public class DeviceDetector : MonoBehaviour
{
    /// <summary>
    /// Threshold in inches on the shorter screen side, not the diagonal.
    /// </summary>
    private static float MIN_TABLET_SCREEN_SIZE = 7f;

    public static string checkDevice()
    {
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            return "OSXEditor";
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return "WindowsEditor";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (!IsTablet())
                return "AndroidPhone";
            else
                return "AndroidTab";
        }
        else if (Application.platform == RuntimePlatform.WP8Player)
        {
            return "WindowsPhone";
        }
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            return "MacOS";
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            if (isDesktop)
                return "WindowsDesktop";
            else
                return "WindowsTab";
        }
        else
        {
            return "Unknown";
        }
    }

    private static bool IsTablet()
    {
        return GetMinPhysicalScreenSize() >= MIN_TABLET_SCREEN_SIZE;
    }

    private static bool? _isDesktop = null;

    public static bool isDesktop
    {
        get
        {
            // Null means not yet computed; after the first read the result stays fixed for the
            // session.
            if (_isDesktop == null)
                _isDesktop = checkIfDesktop();

            if ((bool)_isDesktop)
                return true;
            else
                return false;
        }
    }

    private static bool checkIfDesktop()
    {
        RuntimePlatform[] desktops =
        {
            RuntimePlatform.OSXDashboardPlayer,
            RuntimePlatform.OSXEditor,
            RuntimePlatform.OSXPlayer,
            RuntimePlatform.OSXWebPlayer,
            RuntimePlatform.WindowsEditor,
            RuntimePlatform.WindowsPlayer,
            RuntimePlatform.WindowsWebPlayer,
            RuntimePlatform.LinuxPlayer
        };
        foreach (var platform in desktops)
        {
            if (Application.platform == platform)
            {
                return true;
            }
        }
        return false;
    }

    private static float GetMinPhysicalScreenSize()
    {
        float width = Screen.width;
        float height = Screen.height;
        // A missing or zero dpi falls back to 1, so pixel counts are compared as inches and any
        // screen at least 7 pixels on its short side counts as a tablet.
        float dpi = Screen.dpi <= 0 ? 1f : Screen.dpi;

        width /= dpi;
        height /= dpi;

        // Example: 1080x1920 at 440 dpi gives about 2.45 and 4.36 inches; the smaller, 2.45, is
        // below 7, so IsTablet reports a phone.
        return width < height ? width : height;
    }
}
