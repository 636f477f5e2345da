/*
 * Keeps a Text component showing the player's crystal count. On Awake it finds the Text, writes
 * the current value and subscribes to OnCrystalChanged, so later changes rewrite the label until
 * OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrystalLabel : MonoBehaviour
{
    private Text label;
    private bool isInited = false;

    void Awake()
    {
        Init();

        ChangeLabel(PlayerStickmanProfile.Crystal);
    }

    private void Init()
    {
        // A second Init would subscribe ChangeLabel twice, so it only warns and returns.
        if (isInited)
        {
            UnityEngine.Debug.LogWarning("Script already inited");

            return;
        }

        isInited = true;

        label = GetComponent<Text>();

        ChangeLabel(PlayerStickmanProfile.Crystal);

        PlayerStickmanProfile.OnCrystalChanged += ChangeLabel;
    }

    private void ChangeLabel(int value)
    {
        if (!isInited)
        {
            Init();
        }

        label.text = value.ToString();
    }

    private void OnDestroy()
    {
        PlayerStickmanProfile.OnCrystalChanged -= ChangeLabel;
    }
}
