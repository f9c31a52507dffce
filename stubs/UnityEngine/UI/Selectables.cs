// Stand-in for Unity UI's Selectable, Button, Slider and InputField (UnityEngine.UI); a host presses a Button by
// invoking onClick when it is interactable and active, and types into an InputField by setting text.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class Slider : Selectable
    {
        float m_Value;
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class InputField : Selectable
    {
        string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
