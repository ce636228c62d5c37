// Stand-in for UnityEngine.UI: the Graphic, Image, Text, Button, Toggle and Slider members the game
// calls. Colours, sprites and materials are kept; Button clicks, Toggle and Slider values fire
// their events as Unity's do.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        Material _material;
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        /// <summary>The graphic's material; a default one when none is set.</summary>
        public Material material { get => _material ?? (_material = new Material()); set => _material = value; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable) onClick.Invoke();
        }
    }

    /// <summary>Set up in the scene: of the toggles in a group, turning one on turns the others off.</summary>
    public class ToggleGroup : Behaviour { }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool> { }
        bool _isOn;
        public ToggleGroup group;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        /// <summary>A change of value calls onValueChanged.</summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                if (value && group != null)
                    foreach (Toggle other in group.GetComponentsInChildren<Toggle>(true))
                        if (other != this && other.group == group) other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>A click switches it; in a group, a click on the one that is on keeps it on.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable) isOn = !isOn || group != null;
        }
    }

    public class Slider : Selectable
    {
        [System.Serializable]
        public class SliderEvent : UnityEvent<float> { }
        float _value;
        public float minValue = 0;
        public float maxValue = 1;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>Clamped to minValue..maxValue; a change of value calls onValueChanged.</summary>
        public float value
        {
            get => _value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (_value == v) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
