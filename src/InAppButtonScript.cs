/*
 * Holds references to a purchase button and its labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppButtonScript : MonoBehaviour {

	public Button button;
	public Text price;
	public Text buyText;
}
