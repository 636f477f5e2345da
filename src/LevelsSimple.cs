using UnityEngine;
using UnityEngine.UI;
using System;
using Object = UnityEngine.Object;

/// <summary>
/// A simple script for stages selection
/// </summary>
[ExecuteInEditMode]
public class LevelsSimple : Main
{
    [Header("Levels Simple")]
    /// <summary>
    /// Флаг открытия уровней
    /// <para>Открывать уровень не по порядку прохождения? </para>
    /// </summary>
    public bool allAvaliable;

    /// <summary>
    /// Масиив кнопок выбора уровней на сцене 
    /// </summary>
    public Button[] levelButtons;
    Level level;

    Image[] childrenImages;
    Color c;

    [Range(0f,1f)]
    public float disabledAlpha = 0.5f;

    /// <summary>
    /// Runs in edit mode too, so level count and button state show in the editor. Click handlers
    /// are added only in play mode.
    /// </summary>
    void Start()
    {
        SetupLevelManager();              

        SetInteractable();
        
        if(Application.isPlaying)
        {
            for(int i=0;i<levelButtons.Length;i++)
            {
                if(levelButtons[i]!=null)
                {
                    // A copy per iteration. The for variable is shared, so without it every button
                    // would get the final index.
                    int _i = i;

                    // Drops runtime listeners added before; inspector listeners stay.
                    levelButtons[i].onClick.RemoveAllListeners();

                    levelButtons[i].onClick.AddListener(delegate
                    {
                        OnLevelButtonClick(_i);
                    });        
                }
            }
        }
    }

    /// <summary>
    /// Обработчик нажатия на кнопку уровня
    /// </summary>
    public void OnLevelButtonClick(int levelIndex)
    {
        // The level index is the button's position in the array, starting at 0.
        LevelManager.instance.currentLevel = levelIndex;
        LoadSceneS(gameScene, false);
    }

    /// <summary>
    /// Настраивает общее количество уровней в зависимости от количества кнопок уровней
    /// </summary>
    public void SetupLevelManager()
    {
        if(levelButtons!=null && levelButtons.Length>0)
        {
            // The total equals the array length, empty slots included.
            LevelManager.instance.levelsTotal = levelButtons.Length;
        }
        else
        {
            Debug.LogError("Не заполнен массив кнопок уровней 'Level Buttons'!");
        }
    }

    /// <summary>
    /// Устанавливает кнопкам уровней интерактивность в зависимости от доступности уровня 
    /// </summary>
    public void SetInteractable()
    {
        for(int i=0;i<levelButtons.Length;i++)
        {
            if(levelButtons[i]!=null)
            {
                level = LevelManager.instance.GetLevelPrefs(i);

                // Open if the level is available, if allAvaliable is set, or if Main.unlock is
                // set.
                levelButtons[i].interactable = (level.available || allAvaliable || unlock);

                // The alpha goes through a CanvasGroup. In edit mode, the group is added to the
                // scene object if missing.
                GetOrAddCanvasGroup(levelButtons[i].gameObject).alpha = levelButtons[i].interactable ? 1 : disabledAlpha;
            }
        }
    }

    CanvasGroup cg;

    CanvasGroup GetOrAddCanvasGroup(GameObject go)
    {
        cg = go.GetComponent<CanvasGroup>();
        if(cg==null)
        {
            cg = go.AddComponent<CanvasGroup>();
        }

        return cg;
    }
}
