using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of each scene's main object: the back-key actions, scene loading (through the loading
/// screen or at once) and the build's unlock flag.
/// </summary>
public class Main : MonoBehaviour
{
    /// <summary>
    /// The scene's main object, set in Awake.
    /// </summary>
    public static Main instance;

    /// <summary>
    /// The scene the "Loading" scene loads next.
    /// </summary>
    public static string sceneToLoad;

    /// <summary>
    /// Copied from the build params by CheckBuildParams: everything is open in an unlocked build.
    /// </summary>
    public static bool unlock;

    public string gameScene = "Game";

    const string LoadingScene = "Loading";

    static bool buildParamsChecked;

    /// <summary>
    /// Used as a stack: the back key runs the last one added.
    /// </summary>
    static List<Action> backActions = new List<Action>();

    /// <summary>
    /// Reads the build params once; later calls do nothing.
    /// </summary>
    public static void CheckBuildParams()
    {
        if (buildParamsChecked)
        {
            return;
        }
        buildParamsChecked = true;
        unlock = AMConfigsParser.AMParseJsonConfig.GetAMBuildParams().unlock;
    }

    protected virtual void Awake()
    {
        instance = this;
        CheckBuildParams();
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Update()
    {
        // Only the scene's main object answers, so the top action runs once a press; it stays on
        // the stack.
        if (instance == this && Input.GetKeyDown(KeyCode.Escape) && backActions.Count > 0)
        {
            backActions[backActions.Count - 1]();
        }
    }

    public static void CreateActionList()
    {
        backActions.Clear();
    }

    public static void AddBackAction(Action action)
    {
        backActions.Add(action);
    }

    /// <summary>
    /// Makes the back key do nothing until it is removed.
    /// </summary>
    public static void AddEmptyBackAction()
    {
        AddBackAction(() => { });
    }

    /// <summary>
    /// Drops the top action; an empty stack stays empty.
    /// </summary>
    public static void RemoveBackAction()
    {
        if (backActions.Count > 0)
        {
            backActions.RemoveAt(backActions.Count - 1);
        }
    }

    /// <summary>
    /// With loading, the "Loading" scene is shown and loads the scene itself; without, the scene
    /// loads at once.
    /// </summary>
    public static void LoadSceneS(string name, bool withLoading = true)
    {
        if (withLoading)
        {
            sceneToLoad = name;
            SceneManager.LoadScene(LoadingScene);
        }
        else
        {
            SceneManager.LoadScene(name);
        }
    }

    /// <summary>
    /// For buttons: loads the scene through the loading screen.
    /// </summary>
    public void LoadScene(string name)
    {
        LoadSceneS(name);
    }
}
