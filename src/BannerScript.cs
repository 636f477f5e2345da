/*
 * Supplies the screen anchor for a banner, read from the project config, and on enable keeps the
 * transform of the first Canvas found in the scene. The anchor is built once as a static
 * BannerPosition and shared by every caller through bannerPosition.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode()]
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
[RequireComponent(typeof(AspectRatioFitter))]
public class BannerScript : MonoBehaviour
{
    private bool isHorizontal = true;

    private RectTransform rectTransform;

    private AspectRatioFitter arf;

    private Transform mainCanvasTransform;

    /// <summary>
    /// Normalized anchor coordinates: x is 0, 0.5 or 1 and y is 0 or 1.
    /// </summary>
    public class BannerPosition
    {
        private float _x, _y;

        public BannerPosition()
        {
            var buf = AMConfigsParser.AMParseJsonConfig.GetAMProjectInfo().bannerPosition;
            // Only exact "left" and "right" choose an edge; any other value, including null,
            // centers the banner at 0.5.
            switch (buf.x)
            {
                case "left":
                    _x = 0;
                    break;
                case "right":
                    _x = 1;
                    break;
                default:
                    _x = .5f;
                    break;
            }
            // Anything but "top", for example "bottom", anchors at the bottom (0).
            if (buf.y == "top")
                _y = 1;
            else
                _y = 0;
        }

        public float x
        {
            get { return _x; }
        }

        public float y
        {
            get { return _y; }
        }
    }
    private static BannerPosition _banPos;

    public static BannerPosition bannerPosition
    {
        get
        {
            // Created on first access, so the config is read once and later changes to it are not
            // seen.
            if (_banPos == null)
                _banPos = new BannerPosition();
            return _banPos;
        }
    }

    void Awake()
    {
        Destroy(gameObject);
    }

    void OnEnable()
    {
        var canvas = FindObjectOfType<Canvas>();

        if (canvas != null)
            mainCanvasTransform = canvas.transform;
    }
}
