/*
 * Decides once per launch whether to offer a daily bonus and which prize it pays. Start compares
 * today with the saved claim date and the saved step, builds a window of prizes around the current
 * step, and hands it to DailyBonusPopup. GetThePrize pays the prize for that same step and only
 * then writes the step and date to PlayerPrefs. Prizes come from startPrizes first and then repeat
 * cyclePrizes endlessly.
 */
using UnityEngine;

public class DailyBonusCheck : MonoBehaviour {
    public DailyBonusPopup dailyPopup;

    #region Singleton
    static DailyBonusCheck _instance;
    public static DailyBonusCheck instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<DailyBonusCheck>();
            }
            return _instance;
        }
    }
    #endregion

    #region SerializedFields
    public SingleDailyBonus[] startPrizes;
    public SingleDailyBonus[] cyclePrizes;
    #endregion

    #region Public Methods
    public int IncrementDaysCounter(int currentDay) {
        currentDay++;

        return currentDay;
    }
    #endregion

    [System.Serializable]
    public class SingleDailyBonus {
        public ValueType value;
        public int count;
        public Sprite backIconSprite;
        public Sprite iconSprite;
    }

    #region Private Fields
    System.DateTime lastDate;
    int currentDailyStep;
    #endregion

    #region Private Properties
    System.DateTime lastDatePrefs {
        get {
            // With no saved key the default is today, so the first run sees a zero-day gap. The
            // date is stored in short date form, without a time of day.
            var lastDataString = PlayerPrefs.GetString("lastDailyBonusData", System.DateTime.Now.ToString("d"));
            return System.DateTime.Parse(lastDataString);
        }
        set {
            PlayerPrefs.SetString("lastDailyBonusData", value.ToString("d"));
        }
    }

    int currentDailyStepPrefs {
        get {
            // -1 means no bonus has ever been claimed.
            return PlayerPrefs.GetInt("currentDailyStep", -1);
        }
        set {
            PlayerPrefs.SetInt("currentDailyStep", value);
        }
    }
    #endregion

    #region Unity Lifecycle
    void Start() {
        lastDate = lastDatePrefs;
        currentDailyStep = currentDailyStepPrefs;

        var nowDate = System.DateTime.Now;
        var delta = nowDate.Subtract(lastDatePrefs);

        bool isNeedShow = false;
        // The saved date has no time, so the gap counts calendar days. Saved yesterday and now
        // today at 10:00 gives 1 day 10 hours, so Days = 1 and the step advances. Two or more days
        // resets the step to 0, and the same day shows nothing.
        if (currentDailyStep < 0 || delta.Days > 0) {
            if (currentDailyStep < 0) {
                currentDailyStep = 0;
                isNeedShow = true;
            } else if (delta.Days == 1) {
                currentDailyStep = IncrementDaysCounter(currentDailyStep);
                isNeedShow = true;
            } else if (delta.Days > 1) {
                currentDailyStep = 0;
                isNeedShow = true;
            }
        }

        if (isNeedShow) {
            int allCellsCount = dailyPopup.allCells.Length;
            // Centres the current step in the strip, never starting before day 0. With 5 cells and
            // step 4, the strip starts at day 2.
            int startIndex = Mathf.Max(0, currentDailyStep - allCellsCount / 2);

            SingleDailyBonus[] allPrizes = new SingleDailyBonus[allCellsCount];
            int counter = 0;
            for (int i = startIndex; i < startPrizes.Length && counter < allCellsCount; i++) {
                allPrizes[counter] = startPrizes[i];
                counter++;
            }
            for (int i = counter; i < allCellsCount; i++) {
                // Maps a day past the start list onto the repeating list. With 3 start prizes and
                // 4 cycle prizes, day 5 gives 5 - 3 = 2, and day 9 gives 6, which wraps to 2.
                int cycleIndex = startIndex + i - startPrizes.Length;
                while (cycleIndex >= cyclePrizes.Length) {
                    cycleIndex -= cyclePrizes.Length;
                }
                allPrizes[i] = cyclePrizes[cycleIndex];
            }

            dailyPopup.Init(startIndex, currentDailyStep, allPrizes);
            // Kept in memory only and saved together with the step in GetThePrize. If the prize is
            // not claimed, the saved values stay unchanged and the bonus is offered again next
            // launch.
            lastDate = System.DateTime.Now;
            dailyPopup.OpenPanel();
        }
    }
    #endregion

    #region Button Methods
    public void GetThePrize() {
        print(currentDailyStep);

        int index = currentDailyStep;
        SingleDailyBonus rewardData;
        // Uses the same start-then-cycle mapping as the strip built in Start, so the paid prize
        // matches the highlighted cell.
        if (index < startPrizes.Length) {
            rewardData = startPrizes[index];
        } else {
            index -= startPrizes.Length;
            while (index >= cyclePrizes.Length) {
                index -= cyclePrizes.Length;
            }
            rewardData = cyclePrizes[index];
        }
        // Only gold and crystal are paid; any other ValueType pays nothing.
        switch (rewardData.value) {
            case ValueType.Crystal:
                PlayerStickmanProfile.AddCrystal(rewardData.count);
                break;
            case ValueType.Gold:
                PlayerStickmanProfile.AddGold(rewardData.count);
                break;
        }

        currentDailyStepPrefs = currentDailyStep;
        lastDatePrefs = lastDate;
        dailyPopup.ClosePanel();
    }
    #endregion
}
