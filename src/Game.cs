/*
 * Controls the pause and finish popups of a level scene and keeps the two from showing together.
 * isPauseInvoked and isFinishInvoked block each other from the moment one is requested until its
 * popup closes. The close handlers then clear the flag and re-register the pause back action. Open
 * popups (finish, pause, shop) are counted, and when the app regains focus the pause popup is
 * shown only if none are open. Several popup events and the focus event schedule an interstitial
 * ad after a short delay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Класс игры, для игр на монтаже уровней
/// </summary>
public class Game : StickmanMain
{
    [Header("Dialogs")]
    public PopupPanel finishPopup;
    public PopupPanel pausePopup;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null outside a live game scene.
    /// </summary>
    static Game _instance;

    /// <summary>
    /// Incremented and decremented by the open and close events of the finish, pause and shop
    /// popups.
    /// </summary>
    int numberOfOpenedPopups;

    /// <summary>
    /// Set only at the end of Start, so focus events that arrive before setup finish never open the
    /// pause popup.
    /// </summary>
    bool started = false;
    public static Game instance
    {
        get
        {
            return _instance;
        }
    }

    bool isPauseInvoked = false;
    bool isFinishInvoked = false;

    protected override void Awake()
    {
        base.Awake();
        _instance = this;
    }

    public void CreatePauseAction()
    {
        // The back action pauses with no delay. It is registered again each time the pause or
        // finish popup closes.
        Main.AddBackAction(delegate()
        {
            Debug.Log("pre invoke pause");
            InvokePause(0f);
        });
        Debug.Log("Creates Pause Action");
    }

    protected override void Start()
    {
        base.Start();

        CreatePauseAction();
        finishPopup.onOpenPanel.AddListener(delegate()
        {
            // While the finish popup is open, back leaves to the "Levels" scene.
            Main.AddBackAction(delegate()
            {
                LoadScene("Levels");
            });
            // The delay ignores time scale, so it still fires while the game is paused.
            LeanTween.delayedCall(gameObject, 0.5f, AMEvents.Ad.Interstitial.ShowInterstitial).setIgnoreTimeScale(true);
        });

        pausePopup.onOpenPanel.AddListener(delegate()
        {
            LeanTween.delayedCall(gameObject, 0.3f, AMEvents.Ad.Interstitial.ShowInterstitial).setIgnoreTimeScale(true);
        });

        pausePopup.onPanelClosed.AddListener(delegate()
        {
            isPauseInvoked = false;
            CreatePauseAction();
        });

        finishPopup.onPanelClosed.AddListener(delegate()
        {
            isFinishInvoked = false;
            CreatePauseAction();
        });


        // The running score is cleared only when play starts at level 0, so it carries over
        // between later levels.
        if (LevelManager.instance.currentLevel == 0)
        {
            BaseProfile.instance.score = 0;
        }
        
        LevelManager.instance.currentLevelPrefs.visited = true;

        PopupPanel[] popups = new[] {finishPopup, pausePopup, shopPopup.GetComponent<PopupPanel>()};
        foreach (var popup in popups)
        {
            popup.onOpenPanel.AddListener(increasePopupCounter);
            popup.onClosePanel.AddListener(decreasePopupCounter);
        }
        started = true;
    }

    void increasePopupCounter()
    {
        numberOfOpenedPopups++;
    }

    void decreasePopupCounter()
    {
        numberOfOpenedPopups--;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _instance = null;
    }
        
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {   
            // If the pause popup is still showing, the call waits 0.5 s for it to finish;
            // otherwise it is shown at once.
            if (started && numberOfOpenedPopups == 0)
            {
                if (pausePopup.isShowing)
                {
                    Invoke("ShowPause", 0.5f);
                }
                else
                {
                    ShowPause();
                }
            }
            LeanTween.delayedCall(gameObject, 0.3f, AMEvents.Ad.Interstitial.ShowInterstitial).setIgnoreTimeScale(true);
        }
    }
    
    public void InvokePause(float delay)
    {
        // Pause and finish exclude each other: whichever was requested first wins until its popup
        // closes.
        if (isPauseInvoked || isFinishInvoked)
        {
            return;
        }
        isPauseInvoked = true;
        LeanTween.delayedCall(pausePopup.gameObject, delay, ShowPause).setIgnoreTimeScale(true);
    }

    public void InvokeFinish(float delay, bool success=false)
    { 
        if (isFinishInvoked || isPauseInvoked)
        {
            return;
        }
        isFinishInvoked = true;

        LoadFinishData(success);
        
        LeanTween.delayedCall(finishPopup.gameObject, delay, ShowFinish).setIgnoreTimeScale(true);
    }

    protected virtual void LoadFinishData(bool success)
    {
        // The star variant is checked first because StarFinishPopup is itself a FinishPopup and
        // would also match the last lookup.
        StarFinishPopup starFinishPopup = finishPopup.GetComponent<StarFinishPopup>();
        if (starFinishPopup)
        {
            starFinishPopup.Configure(success, LevelManager.instance.currentLevelPrefs.stars);
        }
        else
        {
            RecordFinishPopup recordFinishPopup = finishPopup.GetComponent<RecordFinishPopup>();
            if (recordFinishPopup)
            {
                recordFinishPopup.Configure(success, BaseProfile.instance.score, BaseProfile.instance.highscore);
            }
            else
            {
                FinishPopup basePopup = finishPopup.GetComponent<FinishPopup>();
                if (basePopup)
                {
                    basePopup.Configure(success);
                }
            }
        }
    }

    public void ShowPause()
    {
        // Refuses while finish is pending, but not while pause is pending, so a delayed pause
        // scheduled by InvokePause can still open.
        if (pausePopup.isShowing || finishPopup.isShowing || isFinishInvoked)
        {
            Debug.LogWarning("Can't show pause!");
            return;
        }
        isPauseInvoked = true;
        pausePopup.OpenPanel(false);
    }

    public void ShowFinish()
    {
        if (pausePopup.isShowing || finishPopup.isShowing)
        {
            Debug.LogWarning("Can't show finish!");
            return;
        }
        isFinishInvoked = true;
        finishPopup.OpenPanel(false);
    }
}
