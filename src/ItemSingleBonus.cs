/*
 * Shows a signed bonus value, or hides itself when the value is zero.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ItemSingleBonus : MonoBehaviour
{
    public Text text;
	public void SetValue(int value){
        if(value==0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
		    // Positive values get a plus sign: 5 shows "+5", while -3 shows "-3" from the number's
		    // own sign.
		    text.text = String.Format("{0}{1}", value>0 ? "+" : String.Empty, value);
        }
	}
}
