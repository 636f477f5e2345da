/*
 * Sets up the level buttons on the map. Each gets its opened state and its stars from the level
 * manager, and a click that stores the level number and loads the Game scene. The dots leading to
 * a locked level are shown as inactive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelsPathController : MonoBehaviour {
    public LevelButtonScript[] levelButton;
	public GameObject [] backGround;
    public Sprite emptyCupSprite;
    public Sprite bronzeCupSprite;
    public Sprite silverCupSprite;
    public Sprite goldenCupSprite;
    public Sprite levelButtonSprite;
    public Sprite activeDotSprite;
    public Sprite inactiveDotSprite;


    [SerializeField]
    private ImageArray[] alldots;

	void Start () {
        Init();
	
	}

    void Init()
    {
        for (int i = 0; i < levelButton.Length; i++)
        {
            // Button index 0 stands for level 1. The copy in a local gives each click handler its
            // own number.
            int levelNumber = i + 1;
                levelButton[i].interactible = StickmanLevelManager.GetIsLevelOpened(levelNumber);
                levelButton[i].SetStars(StickmanLevelManager.GetStars(levelNumber));

            levelButton[i].GetButton().onClick.AddListener(delegate
                {
                    StickmanLevelManager.currentLevelNumber = levelNumber;
                    Main.LoadSceneS("Game");
                });

            if (!levelButton[i].interactible && i > 0)
            {
                // Dot group i - 1 is the group before button i, so the first button has no group.
                for (int j = 0; j < alldots[i - 1].array.Length; j++)
                {
                    alldots[i - 1][j].sprite = inactiveDotSprite;
                }
            }
        }
    }

    [Serializable]
    public class ImageArray
    {

        public Image[] array;
        public Image this[int i]
        {
            get { return array[i]; }
            set { array[i] = value; }
        }
    }
}
