/*
 * Keeps sound and music volume sliders, their on/off toggles and the toggles' visuals in sync with
 * NTSound.volume and NTMusic.volume. A slider change sets the volume and flips the toggle when the
 * on/off state differs. A flag makes the toggle's own listener skip that one event. A user
 * toggle-off stores the volume and zeroes it, and a toggle-on restores the stored value through
 * the slider. Controls are synced from the current volumes when the attached PopupPanel opens, or
 * once at Start if there is none.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// включает и отключает звуки и музыку
/// </summary>
public class SoundPanel : MonoBehaviour
{
    public enum ToggleMode
    {
        Toggle,
        SpriteSwap,
        Alpha
    }

    [Header("Sound")]
    [Tooltip("Кнопка вкл/выкл звука")]
    public Toggle soundToggle;

    [Tooltip("Слайдер управления звуком")]
    public Slider soundSlider;

    [Header("Music")]
    [Tooltip("Кнопка вкл/выкл музыки")]
    public Toggle musicToggle;

    [Tooltip("Слайдер управления громкостью музыки")]
    public Slider musicSlider;

    [Header("Toggle Visual Behaviour")]
    public ToggleMode toggleMode;

    [SerializeField]
    public Sprite soundOff;

    [SerializeField]
    public Sprite soundOn;

    [SerializeField]
    public Sprite musicOff;

    [SerializeField]
    public Sprite musicOn;

    [HideInInspector]
    public PopupPanel panel;

    private Image soundImage;
    private Image musicImage;

    public float offAlpha = 0.5f;
    private Color tempColor;

    private bool isChangedBySliderSound;
    private bool isChangedBySliderMusic;

    /// <summary>
    /// Static, so the remembered volumes are shared by all SoundPanel instances.
    /// </summary>
    static float sVol;
    static float mVol;

    void Awake()
    {
        panel = GetComponent<PopupPanel>();
        if (panel != null)
        {
            bool isListenerPresent = false;
            // Skips adding OnOpenSoundPanel when it is already wired as a persistent listener in
            // the inspector, so it does not run twice per opening.
            for (int j = 0; j < panel.onOpenPanel.GetPersistentEventCount(); j++)
            {
                if (panel.onOpenPanel.GetPersistentMethodName(j) == "OnOpenSoundPanel")
                {
                    isListenerPresent = true;
                    break;
                }
            }
            if (!isListenerPresent)
            {
                panel.onOpenPanel.AddListener(OnOpenSoundPanel);
            }
        }
        
        soundImage = soundToggle.GetComponent<Image>();
        musicImage = musicToggle.GetComponent<Image>();

        switch (toggleMode)
        {
            case ToggleMode.Toggle:
                break;
            // These visual listeners are separate from the sync listeners below, so they still run
            // when the sync listener returns early on the flag.
            case ToggleMode.Alpha: { 
                soundToggle.onValueChanged.AddListener((bool isOn)=>{
                    tempColor = soundImage.color;
                    tempColor.a = isOn ? 1 : offAlpha;
                    soundImage.color = tempColor;
                }); 
                musicToggle.onValueChanged.AddListener((bool isOn)=>{
                    tempColor = musicImage.color;
                    tempColor.a = isOn ? 1 : offAlpha;
                    musicImage.color = tempColor;
                }); 
            }
                break;
            case ToggleMode.SpriteSwap: { 
                soundToggle.onValueChanged.AddListener((bool isOn)=>{
                    soundImage.sprite = isOn ? soundOn : soundOff;
                }); 
                musicToggle.onValueChanged.AddListener((bool isOn)=>{
                    musicImage.sprite = isOn ? musicOn : musicOff;
                }); 
                // Sets the starting sprites because no toggle event has fired yet.
                soundImage.sprite = NTSound.volume != 0 ? soundOn : soundOff;
                musicImage.sprite = NTMusic.volume != 0 ? musicOn : musicOff;
            }
                break;
        }

        soundSlider.onValueChanged.AddListener((v) =>
        {
            NTSound.volume = v;
            // The toggle is set only when its state actually differs, so its event fires and
            // clears the flag set just before; an unchanged toggle raises no event and would leave
            // the flag set.
            if (soundToggle.isOn != v > 0)
            {
                isChangedBySliderSound = true;
                soundToggle.isOn = v > 0;
                // Only the move from zero to a positive value records sVol, e.g. dragging from 0
                // to 0.3 stores 0.3, while later drags to 0.7 leave it at 0.3.
                if (v > 0)
                {
                    sVol = v;
                }
            }
        });

        soundToggle.onValueChanged.AddListener((isOn) => {
            if (isChangedBySliderSound)
            {
                isChangedBySliderSound = false;
                return;
            }
            isChangedBySliderSound = false;
            if (isOn)
            {
                // A remembered volume of 0 would restore silence, so 0.5 is used instead. The
                // slider assignment then sets the volume through the slider listener.
                if (sVol == 0)
                {
                    sVol = 0.5f;
                }
                soundSlider.value = sVol;
            }
            else
            {
                // The volume is saved before zeroing. The slider listener then sees a toggle that
                // already matches zero and changes nothing more.
                sVol = NTSound.volume;
                NTSound.volume = 0;
                soundSlider.value = 0;
            }
        });

        musicSlider.onValueChanged.AddListener((v) =>
        {
            NTMusic.volume = v;
            if (musicToggle.isOn != v > 0)
            {
                isChangedBySliderMusic = true;
                musicToggle.isOn = v>0;
                if (v > 0)
                {
                    mVol = v;
                }
            }
        });

        musicToggle.onValueChanged.AddListener((isOn) => {
            if (isChangedBySliderMusic)
            {
                isChangedBySliderMusic = false;
                return;
            }
            isChangedBySliderMusic = false;
            if (isOn)
            {
                if (mVol == 0)
                {
                    mVol = 0.5f;
                }
                musicSlider.value = mVol;
            }
            else
            {
                mVol = NTMusic.volume;
                NTMusic.volume = 0;
                musicSlider.value = 0;
            }
        });
    }

    void Start()
    {
        // Without a popup panel there is no open event, so the controls are synced once here.
        if (panel == null)
        {
            OnOpenSoundPanel();
        }
    }

    void OnDestroy()
    {
        if (panel != null)
        {
            // Only the runtime listener can be removed here; a persistent one stays wired in the
            // inspector.
            panel.onOpenPanel.RemoveListener(OnOpenSoundPanel);
        }
    }

    /// <summary>
    /// Syncs the controls to the current volumes. Each assignment fires the listeners above; the
    /// slider goes first, so its listener turns the toggle without the toggle's volume restore.
    /// </summary>
    public void OnOpenSoundPanel()
    {
        soundSlider.value = NTSound.volume;
        soundToggle.isOn = NTSound.volume != 0;
        musicSlider.value = NTMusic.volume;
        musicToggle.isOn = NTMusic.volume != 0;
    }
}
