// plain stand-in for UnityEngine.UI (Graphic, Text, Image, Selectable, Button, Toggle)
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unity's Graphic is abstract and derives from UIBehaviour, but this stub is a concrete plain
    /// Behaviour, so it can be added as is.
    /// </summary>
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        string _text = "";
        public string text { get { return _text; } set { _text = value ?? ""; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float _fill = 1f;
        public float fillAmount { get { return _fill; } set { _fill = Mathf.Clamp01(value); } }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn;
        public bool isOn
        {
            get { return _isOn; }
            set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); }
        }
    }
}
