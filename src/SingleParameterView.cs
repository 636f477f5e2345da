/*
 * Shows a parameter change as layered sliders. The yellow slider holds the lower of the old and
 * new values, and green marks a gain or red marks a loss up to the other value.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleParameterView : MonoBehaviour {

	public Slider yellowSlider;
	public Slider greenSlider;
	public Slider redSlider;
	public Text value;

	public void UpdateParameter(int oldValue, int newValue)
	{
		value.text = newValue.ToString ();

		// A drop from 5 to 3 sets yellow to 3 and red to 5.
		if (newValue < oldValue) {
			greenSlider.gameObject.SetActive (false);
			redSlider.gameObject.SetActive (true);

			yellowSlider.value = newValue;
			redSlider.value = oldValue;
		} else if (newValue > oldValue) {
			greenSlider.gameObject.SetActive (true);
			redSlider.gameObject.SetActive (false);
			
			yellowSlider.value = oldValue;
			greenSlider.value = newValue;		
		} else {
			greenSlider.gameObject.SetActive (false);
			redSlider.gameObject.SetActive (false);
			
			yellowSlider.value = newValue;		
		}
	}
}
