using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A popup that scales in when opened and out when closed, in unscaled time so it also works while
/// the game is frozen. Its methods don't rely on Awake, so they work on a panel that has never been
/// active.
/// </summary>
public class PopupPanel : MonoBehaviour
{
    const float animationTime = 0.2f;

    /// <summary>
    /// Opening starts; the panel is already active.
    /// </summary>
    public UnityEvent onOpenPanel = new UnityEvent();
    /// <summary>
    /// The panel is fully open.
    /// </summary>
    public UnityEvent onPanelOpened = new UnityEvent();
    /// <summary>
    /// Closing starts; isShowing is already false.
    /// </summary>
    public UnityEvent onClosePanel = new UnityEvent();
    /// <summary>
    /// The panel is closed and inactive.
    /// </summary>
    public UnityEvent onPanelClosed = new UnityEvent();

    /// <summary>
    /// Unscaled seconds after which an open panel closes by itself; 0 keeps it open.
    /// </summary>
    public float closeAfter = 0f;

    /// <summary>
    /// True from the start of opening to the start of closing.
    /// </summary>
    public bool isShowing { get; private set; }

    LTDescr scaleTween;
    LTDescr closeTimer;

    Vector3 shownScale;
    bool shownScaleKept;
    float shownPart = 1f;

    /// <summary>
    /// A panel nobody has opened by now hides itself, so popups can sit active in a scene and
    /// still get their Awake.
    /// </summary>
    void Start()
    {
        if (!isShowing)
        {
            gameObject.SetActive(false);
        }
    }

    public void OpenPanel(bool animated = true)
    {
        if (isShowing)
        {
            return;
        }
        isShowing = true;
        KeepShownScale();
        StopTweens();

        gameObject.SetActive(true);
        onOpenPanel.Invoke();

        if (animated)
        {
            SetScale(0f);
            scaleTween = LeanTween.value(gameObject, 0f, 1f, animationTime)
                .setIgnoreTimeScale(true)
                .setOnUpdate(SetScale)
                .setOnComplete(Opened);
        }
        else
        {
            SetScale(1f);
            Opened();
        }
    }

    /// <summary>
    /// Scales the panel out from where it is, then deactivates it.
    /// </summary>
    public void ClosePanel()
    {
        if (!isShowing)
        {
            return;
        }
        isShowing = false;
        KeepShownScale();
        StopTweens();

        onClosePanel.Invoke();

        scaleTween = LeanTween.value(gameObject, shownPart, 0f, animationTime)
            .setIgnoreTimeScale(true)
            .setOnUpdate(SetScale)
            .setOnComplete(Closed);
    }

    void Opened()
    {
        scaleTween = null;
        onPanelOpened.Invoke();

        if (closeAfter > 0f)
        {
            closeTimer = LeanTween.delayedCall(gameObject, closeAfter, CloseByTimer).setIgnoreTimeScale(true);
        }
    }

    void CloseByTimer()
    {
        closeTimer = null;
        ClosePanel();
    }

    void Closed()
    {
        scaleTween = null;
        gameObject.SetActive(false);
        // The next unanimated open shows the panel at its own size.
        SetScale(1f);
        onPanelClosed.Invoke();
    }

    /// <summary>
    /// The scale the panel had before its first open is the one it shows at.
    /// </summary>
    void KeepShownScale()
    {
        if (!shownScaleKept)
        {
            shownScale = transform.localScale;
            shownScaleKept = true;
        }
    }

    void SetScale(float part)
    {
        shownPart = part;
        transform.localScale = shownScale * part;
    }

    /// <summary>
    /// Stops the scale animation and the close timer so a reopen or early close isn't undone by
    /// them.
    /// </summary>
    void StopTweens()
    {
        if (scaleTween != null)
        {
            scaleTween.cancel();
            scaleTween = null;
        }
        if (closeTimer != null)
        {
            closeTimer.cancel();
            closeTimer = null;
        }
    }
}
