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

    public void OpenPanel(RagdollParameters old, RagdollParameters @new, int level, int crystals)
    {
        attackView.UpdateParameter(old.attack, @new.attack);
        defenceView.UpdateParameter(old.defence, @new.defence);
        rageView.UpdateParameter(old.rage, @new.rage);
        healthView.UpdateParameter(old.maxHealth, @new.maxHealth);
        speedView.UpdateParameter(old.maxSpeed, @new.maxSpeed);
        blockView.UpdateParameter(old.block, @new.block);

        levelText.text = level.ToString();
        crystalsText.text = crystals.ToString();

        GameVaraibles.instance.LevelUpSound.PlayOneShot();
        GetComponent<PopupPanel>().OpenPanel();
    }
}
