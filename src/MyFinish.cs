/*
 * Shows the end-of-level popup and applies its results. ShowFinish opens the panel and branches on
 * stars. A win sets localized text, pays gold, crystals and experience, records progress and
 * stars, and plays a delayed win sound. Zero stars shows the lose layout with the resurrect
 * button. The button handlers reload scenes, and Restart and Resume first check energy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MyFinish : MonoBehaviour
{

    public Text LevelCompleteText;


	public GameObject goldRewardObject;
	public GameObject crystalRewardObject;
	public GameObject expierenceRewardObject;
	public Text goldRewardText;
	public Text crystalRewardText;
	public Text expierenceRewardText;

	public FinishStarCup finishStars;

    public Button RestartButton;
	public Button LoseRestartButton;
	public Button ResumeButton;
	public Button ResurrectButton;
	public Text resurrectPriceText;

    bool isComplete = false;

    static System.Action im;


    void Start()
    {
    }

    public void ShowFinish(int numberOfStars )
    {
		finishStars.SetStars(numberOfStars);

        GetComponent<PopupPanel>().OpenPanel();

        // Any star count above zero counts as a win.
        if (numberOfStars > 0)
        {
            

            LevelCompleteText.text = "You win!";
            LevelCompleteText.gameObject.GetComponent<Localize>().key = "youWin";
            LevelCompleteText.gameObject.GetComponent<Localize>().LocalizeText();

            LoseRestartButton.gameObject.SetActive(false);
            RestartButton.gameObject.SetActive(true);
            ResumeButton.gameObject.SetActive(true);
            goldRewardObject.SetActive(true);


			ResurrectButton.gameObject.SetActive(false);


            // Rewards depend on both the stars already saved for this level and the new count.
            // They are therefore computed before SetStars overwrites the saved value.
            int curLvl = StickmanLevelManager.currentLevelNumber;
            LevelInfo currentLevel = StickmanLevelManager.GetLevelInfo(curLvl);


            
            
			int goldValue = currentLevel.GetGoldReward(StickmanLevelManager.GetStars(curLvl), numberOfStars);
			int crystalValue = currentLevel.GetCrystalReward(StickmanLevelManager.GetStars(curLvl), numberOfStars);
			int expierenceValue = currentLevel.GetExpierenceReward(StickmanLevelManager.GetStars(curLvl), numberOfStars);

			Debug.Log ("add All");
			PlayerStickmanProfile.AddExpierence(expierenceValue);
			PlayerStickmanProfile.AddGold(goldValue);
			PlayerStickmanProfile.AddCrystal(crystalValue);



            // Each reward row is shown only when its amount is positive.
            goldRewardObject.SetActive(goldValue > 0);
            goldRewardText.text = goldValue.ToString();

            crystalRewardObject.SetActive(crystalValue > 0);
            crystalRewardText.text = crystalValue.ToString();

            expierenceRewardObject.SetActive(expierenceValue > 0);
            expierenceRewardText.text = expierenceValue.ToString();



			// The passed-levels value only grows, so replaying an earlier level keeps the higher
			// saved number.
			StickmanLevelManager.SetPassedLevels(Mathf.Max( StickmanLevelManager.GetPassedLevels(), StickmanLevelManager.currentLevelNumber));
            StickmanLevelManager.SetStars(curLvl, numberOfStars);





			// Waits 0.1 unscaled seconds, then skips the win sound if the level-up popup is
			// showing at that moment.
			LeanTween.delayedCall(gameObject, 0.1f, () =>
			{
				if(!GameController.instance.levelUpPopup.GetComponent<PopupPanel>().isShowing)
				GameVaraibles.instance.WinSound.PlayOneShot();
			}).setIgnoreTimeScale(true); 


			// Level 40 hides Resume, so no next level is offered from it.
			if (curLvl == 40) {

				ResumeButton.gameObject.SetActive (false);
			}

        }
        else
        {
            LevelCompleteText.text = "You lose";
			LevelCompleteText.gameObject.GetComponent<Localize>().key = "youlosegame";
			LevelCompleteText.gameObject.GetComponent<Localize>().LocalizeText();

			LoseRestartButton.gameObject.SetActive(true);
            RestartButton.gameObject.SetActive(false);
            ResumeButton.gameObject.SetActive(false);
            goldRewardObject.SetActive(false);
			crystalRewardObject.SetActive(false);
			expierenceRewardObject.SetActive (false);

			ResurrectButton.gameObject.SetActive(true);

			GameVaraibles.instance.LoseSound.PlayOneShot();
        }

		
    }


    public void MenuClick()
    {
			Main.LoadSceneS ("Levels");
    }

    public void Restart()
    {
		if (EnergyController.instance.allowPlay) 
		{
		
			Main.LoadSceneS ("Game");
	
		} else
		{
			MessagePopupManager.ShowNotEnoughEnergyPopup();
		}
    }

    public void Resume()
    {
		if(EnergyController.instance.allowPlay) 
		{
		// Advances to the next level number before reloading the game scene.
		StickmanLevelManager.currentLevelNumber ++;
		Main.LoadSceneS ("Game");

		}else
		{
				MessagePopupManager.ShowNotEnoughEnergyPopup();
		}
    }
 
}
