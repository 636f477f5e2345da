/*
 * Fills six stat views with each parameter's value before and after a level-up, writes the new
 * level and crystal count, plays the level-up sound and opens the PopupPanel on the same
 * GameObject. The texts are set before the panel opens, so its scale-in animation shows the
 * finished contents.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's stats before and after a level-up, the new level and the crystal prize.
/// </summary>
[RequireComponent(typeof(PopupPanel))]
public class LevelUpPopup : MonoBehaviour
{
    public SingleParameterView attackView;
    public SingleParameterView defenceView;
    public SingleParameterView rageView;
    public SingleParameterView healthView;
    public SingleParameterView speedView;
    public SingleParameterView blockView;

    public Text levelText;
    public Text crystalsText;

    public void OpenPanel(RagdollParameters oldParameters, RagdollParameters newParameters, int level, int crystals)
    {
        attackView.UpdateParameter(oldParameters.attack, newParameters.attack);
        defenceView.UpdateParameter(oldParameters.defence, newParameters.defence);
        rageView.UpdateParameter(oldParameters.rage, newParameters.rage);
        healthView.UpdateParameter(oldParameters.maxHealth, newParameters.maxHealth);
        speedView.UpdateParameter(oldParameters.maxSpeed, newParameters.maxSpeed);
        blockView.UpdateParameter(oldParameters.block, newParameters.block);

        levelText.text = level.ToString();
        crystalsText.text = crystals.ToString();

        GameVaraibles.instance.LevelUpSound.PlayOneShot();
        // If the panel is already showing, OpenPanel returns at once, but the values set above
        // still show.
        GetComponent<PopupPanel>().OpenPanel();
    }
}
