/*
 * Shows the progress of an asynchronous scene load on an optional slider and label, as the scene's
 * Main behaviour. Awake registers an empty back action and reads the localized "loading" prefix.
 * Start begins the load coroutine only when Main.sceneToLoad is set, and OnDestroy removes the
 * back action again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


/// <summary>
/// Used for level loading
/// </summary>
public class Dummy : Main
{
    [Header("Dummy")]
    public Slider progressBar;
    public Text progressLabel;

    string loadingText;

    public string loadingLocalizationKey = "loading";

    protected override void Awake()
    {
        base.Awake();
        // Paired with RemoveBackAction in OnDestroy.
        AddEmptyBackAction();
        loadingText = Localization.GetText(loadingLocalizationKey);
    }

    protected override void Start ()
    {
        base.Start();
        
        if (sceneToLoad == null || sceneToLoad == string.Empty)
        {
            Debug.LogError("Bad scene name");
        }
        else
        {
            StartCoroutine(LoadNewLevel());
        }
    }

    IEnumerator LoadNewLevel()
    {
        // Waits one frame before starting the load, so the loading screen can draw first.
        yield return null;
        AsyncOperation async = Application.LoadLevelAsync(Main.sceneToLoad);
        while (!async.isDone)
        {
            if (progressLabel != null)
            {
                // Progress is truncated, not rounded: 0.456 shows as "45%".
                progressLabel.text = loadingText + " " + ((int)(async.progress*100f)).ToString() + "%";
            }
            if (progressBar != null)
            {
                progressBar.value = async.progress;
            }
            yield return null;
        }

        // The loop exits as soon as isDone is true, so the final values are set here to show a
        // full bar.
        if (progressLabel != null)
        {
            progressLabel.text = loadingText + " " + "100%";
        }
        if (progressBar != null)
        {
            progressBar.value = 1;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        RemoveBackAction();
    }
}
