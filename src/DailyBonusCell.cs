/*
 * Draws one day of the daily-bonus strip: its day number, prize icons and amount, a received mark,
 * and one tint shared by every listed image and text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusCell : MonoBehaviour {
    public Image[] allImages;
    public Text[] allTextes;

    public Text dayCountText;
    public Text prizeCountText;
    public Image backIconImage;
    public Image iconImage;
    public GameObject recievedMark;

    public Color activeColor;
    public Color inactiveColor;


    public void Init(int day, DailyBonusCheck.SingleDailyBonus dailyBonusInfo, bool isActiveColor, bool recievedMarkValue) {
        backIconImage.sprite = dailyBonusInfo.backIconSprite;
        iconImage.sprite = dailyBonusInfo.iconSprite;
        // day is zero-based, so day 0 is shown as "1".
        dayCountText.text = (day + 1).ToString();

        Color color = isActiveColor ? activeColor : inactiveColor;

        foreach (var single in allImages) {
            single.color = color;
        }

        foreach (var singleText in allTextes) {
            singleText.color = color;
        }

        recievedMark.SetActive(recievedMarkValue);
        // Shows the amount with a plus sign, so a count of 50 becomes "+50".
        prizeCountText.text = "+" + dailyBonusInfo.count;
    }
}
