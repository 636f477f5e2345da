/*
 * Shows the player's level and a bar of experience progress within the current level. It updates
 * through the profile's level-up and experience events, subscribing on Awake and unsubscribing on
 * destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpierenceView : MonoBehaviour {

	public Slider expierenceProgressBar;
	public Text stickmanLevel;

	int min;
	int max = 1;


	/// <summary>
	/// The bar runs from this level's threshold to the next one. At max level the upper end is the
	/// threshold plus 1000, so 5000 gives 5000 to 6000.
	/// </summary>
	void UpdateProgressLimits(int currentValue){
		int currentLevelNumber = AllXmlParameters.baseParametersInfo.GetLevelNumber(currentValue);

		min = AllXmlParameters.baseParametersInfo.GetBaseParameters (currentLevelNumber).expierence;
		if (currentLevelNumber == PlayerStickmanProfile.maxPlayerLevel) {
			max =  min + 1000 ;
		} else {
			max = AllXmlParameters.baseParametersInfo.GetBaseParameters (currentLevelNumber+ 1).expierence;
		}
		expierenceProgressBar.minValue = min;
		expierenceProgressBar.maxValue = max;
	}
	void Awake(){
		int currentValue = PlayerStickmanProfile.currentExpierence;
		UpdateLevelHandler(PlayerStickmanProfile.PlayerLevel);
		UpdateExpierenceValue(currentValue);
		PlayerStickmanProfile.OnLevelUp += UpdateLevelHandler;
		PlayerStickmanProfile.OnExpierenceChange += UpdateExpierenceValue;

	}

	void UpdateLevelHandler(int newLevel){
		stickmanLevel.text = newLevel.ToString();
		UpdateProgressLimits (PlayerStickmanProfile.currentExpierence);
	}

	void UpdateExpierenceValue(int newValue){
		UpdateProgressLimits (newValue);
		expierenceProgressBar.value = newValue;
		int currentLevelNumber = AllXmlParameters.baseParametersInfo.GetLevelNumber(newValue);
		// At max level the bar is forced full, overriding the limits just set.
		if (currentLevelNumber == PlayerStickmanProfile.maxPlayerLevel) {
			expierenceProgressBar.minValue = 0;
			expierenceProgressBar.maxValue = 1;
			expierenceProgressBar.value = 1;
		}

	
	}


	void OnDestroy(){
		PlayerStickmanProfile.OnLevelUp -= UpdateLevelHandler;
		PlayerStickmanProfile.OnExpierenceChange -= UpdateExpierenceValue;
	}

}
