/*
 * Holds scene-wide sound and UI label references that other scripts reach through a lazily found,
 * cached singleton. FightersController, for example, plays the block, first punch and power sounds
 * after each hit.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameVaraibles : MonoBehaviour
{
    public NTSound UpSound;
    public NTSound DownSound;
    public NTSound HealSound;
    public NTSound[] PunchSound;
    public NTSound BlockSound;
    public NTSound PowerSound;
    public NTSound ShieldSound;
    public NTSound FistSound;
    public NTSound FootSound;
    public NTSound WinSound;
    public NTSound LoseSound;
    public NTSound LevelUpSound;

    public Text LevelLabel;
    public Text HintLabel;
    public Text ScoreLabel;

    private static GameVaraibles _instance = null;

    public static GameVaraibles instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameVaraibles>();
            }
            return _instance;
        }
    }
}
