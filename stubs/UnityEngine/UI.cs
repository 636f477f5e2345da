// Stand-in for UnityEngine.UI: the controls keep their state and raise their events as Unity's do
// (a Slider clamps its value, a Toggle raises onValueChanged on a change and its ToggleGroup keeps
// one on, a Button clicks when interactable); nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        /// <summary>Nothing is drawn: the alpha is set at once.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            // Unity's CrossFadeAlpha tweens the CanvasRenderer's alpha and leaves color as it is.
            // This stub writes the alpha into color itself, so a fade shows up in color.a.
            color = new Color(color.r, color.g, color.b, alpha);
        }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        /// <summary>
        /// Unity's Image.Type has Simple, Sliced, Tiled and Filled, with Filled at 3; here Filled
        /// is 1.
        /// </summary>
        public enum Type { Simple, Filled }

        public Sprite sprite;
        public Type type;
        public float fillAmount = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Unity's Button ignores clicks of any but the left mouse button. This stub ignores
            // eventData and clicks on any button.
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;
        internal List<Toggle> toggles = new List<Toggle>();
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        ToggleGroup toggleGroup;
        bool on;

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                if (toggleGroup != null) toggleGroup.toggles.Remove(this);
                toggleGroup = value;
                if (value != null) value.toggles.Add(this);
            }
        }

        /// <summary>In a group that can't be switched off, the last toggle on stays on.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (!value && on && toggleGroup != null && !toggleGroup.allowSwitchOff && !toggleGroup.toggles.Exists(t => t != this && t.on)) value = true;
                if (on == value) return;
                on = value;
                if (value && toggleGroup != null)
                {
                    foreach (Toggle other in toggleGroup.toggles.ToArray())
                    {
                        if (other != this && other.on)
                        {
                            other.on = false;
                            other.onValueChanged.Invoke(false);
                        }
                    }
                }
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [System.Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        float min;
        float max = 1f;
        float current;

        public float minValue { get { return min; } set { min = value; Set(current); } }
        public float maxValue { get { return max; } set { max = value; Set(current); } }
        public float value { get { return current; } set { Set(value); } }

        void Set(float input)
        {
            float clamped = Mathf.Clamp(input, min, max);
            if (current == clamped) return;
            current = clamped;
            onValueChanged.Invoke(clamped);
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        [System.Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        Vector2 position;

        public Vector2 normalizedPosition
        {
            get { return position; }
            set
            {
                var clamped = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                if (clamped == position) return;
                position = clamped;
                onValueChanged.Invoke(clamped);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return position.x; }
            set { normalizedPosition = new Vector2(value, position.y); }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class AspectRatioFitter : MonoBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight }

        public AspectMode aspectMode;
        public float aspectRatio = 1f;
    }

    public class Canvas : Behaviour
    {
    }
}
