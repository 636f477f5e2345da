/*
 * Runs a countdown on a UI button: StartCount disables the button, Update drains the timer and
 * fills the Image from 0 to 1, and reaching zero re-enables the button. Start wires clicks to
 * restart the default cooldown, and each frame the interactable state is watched so that, with
 * hideFrontWhenActive, the Image shows only while the button is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class CooldownButton : MonoBehaviour
{
    private float currentTimer;
    public float defaultCooldown = 20f;
    private float currentCooldown = 20f;
    private bool isCount;
    public bool countAtStart = false;
    public bool hideFrontWhenActive = false;
    public bool alwaysCountOnClick = true;
    private float timerMultiplyer = 1f;

    public void StartCount(float coolDown)
    {
        isCount = true;
        currentTimer = coolDown;
        currentCooldown = coolDown;
        currentButton.interactable = false;
        // Fill is 1 minus remaining over cooldown: with cooldown 20 and 15 s left, 1 - 15 * 0.05 =
        // 0.25.
        timerMultiplyer = 1f / coolDown;
    }

    public void StartCount()
    {
        StartCount(defaultCooldown);
    }

    /// <summary>
    /// A false argument freezes the fill where it is and leaves the button disabled.
    /// </summary>
    public void StopCount(bool isComplete)
    {
        isCount = false;
        if (isComplete)
        {
            currentImage.fillAmount = 1f;
            Complete();
        }
    }
    private void Complete()
    {
        currentButton.interactable = true;
    }

    [SerializeField]
    private Image currentImage;

    private void InitImage()
    {
        if (currentImage == null)
        {
            currentImage = GetComponent<Image>();
        }
        if (currentImage == null)
        {
            Debug.Log(gameObject.name + " Image component not found");
            Destroy(gameObject);
            return;
        }
        // fillAmount only affects Filled images, so the type is forced.
        if (currentImage.type != Image.Type.Filled)
        {
            currentImage.type = Image.Type.Filled;
        }
    }

    private Button currentButton;

    private void InitButton()
    {
        if (currentButton == null)
        {
            currentButton = GetComponent<Button>();
        }
        if (currentButton == null)
        {
            Debug.Log(gameObject.name + " Button component not found");
            Destroy(gameObject);
            return;
        }
    }

    void Start()
    {
        InitImage();
        InitButton();

        if (alwaysCountOnClick)
        {
            // Every click restarts the countdown from defaultCooldown.
            currentButton.onClick.AddListener(() => StartCount());
        }
        if (countAtStart)
        {
            StartCount();
        }
        // Seeds the cached state so the first Update does not see a change.
        interactible = currentButton.interactable;
        CheckImageEnabled();
    }

    private bool interactible;

    private void CheckImageEnabled()
    {
        if (hideFrontWhenActive)
        {
            currentImage.enabled = !interactible;
        }
    }

    void Update()
    {
        if (isCount)
        {
            currentTimer -= Time.deltaTime;
            if (currentTimer <= 0f)
            {
                currentTimer = 0f;
                isCount = false;
                Complete();
            }
            currentImage.fillAmount = 1f - currentTimer * timerMultiplyer;
        }

        // Reacts to interactable changes made by any code, not only by this class.
        if (currentButton.interactable != interactible)
        {
            interactible = currentButton.interactable;
            CheckImageEnabled();
        }
    }
}
