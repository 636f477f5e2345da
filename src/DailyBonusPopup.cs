/*
 * Wraps the PopupPanel on the same object and fills each DailyBonusCell from a prize window built
 * by DailyBonusCheck. The parameterless Init caches the panel lazily, so any entry point can be
 * called first.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusPopup : MonoBehaviour {
    public DailyBonusCell[] allCells;

    PopupPanel thisPanel;
    bool isInited;

    public void OpenPanel() {
        Init();
        thisPanel.OpenPanel();
    }

    public void ClosePanel() {
        Init();
        thisPanel.ClosePanel();
    }

    public void Init() {
        if (!isInited) {
            thisPanel = GetComponent<PopupPanel>();
            isInited = true;
        }
    }

    public void Init(int startStep, int currentStep, DailyBonusCheck.SingleDailyBonus[] dailyBonusInfo) {
        Init();

        for (int i = 0; i < allCells.Length; i++) {
            int day = startStep + i;
            // A cell is highlighted when its day equals the current step and marked received when
            // that day is already past. dailyBonusInfo needs at least as many entries as allCells.
            allCells[i].Init(day, dailyBonusInfo[i], (currentStep == day), (currentStep > day));
        }
    }
}
