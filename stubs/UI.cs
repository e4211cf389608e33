// Stand-in for Unity UI as the scripts use it (UnityEngine.UI: Graphic, Text, Image, RawImage, Selectable,
// Button, Toggle, Dropdown; UnityEngine.Canvas; UnityEngine.Events: UnityEvent, UnityAction;
// UnityEngine.EventSystems: UIBehaviour, BaseEventData). Components keep their state and raise their
// events; nothing is drawn or laid out. The host presses a Button or Toggle with OnSubmit, which refuses
// when it is inactive, disabled or not interactable, and chooses in an open Dropdown with value, then Hide.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// The listeners of an event. A scene file's wiring is modelled by the builder's AddListener; an
    /// Instantiate copy gets its own event with the same listeners (the class is serializable).
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> m_Calls = new List<Delegate>();

        internal void Add(Delegate call) { if (call != null) m_Calls.Add(call); }
        internal Delegate[] Calls() => m_Calls.ToArray();

        public void RemoveAllListeners() => m_Calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);

        public void Invoke()
        {
            foreach (Delegate d in Calls()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Calls()) ((UnityAction<T0>)d)(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        public BaseEventData() { }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        /// <summary>Layout is not modelled (the scripts and the host set positions directly): nothing to flush.</summary>
        public static void ForceUpdateCanvases() { }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        internal Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        internal string m_Text = "";
        internal Font m_Font;

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get => m_Font; set => m_Font = value; }
    }

    public class Image : MaskableGraphic
    {
        internal Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class RawImage : MaskableGraphic
    {
        internal Texture m_Texture;
        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }

    public class Selectable : UIBehaviour
    {
        internal bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public virtual bool IsInteractable() => m_Interactable;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        internal ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        /// <summary>A press (click or submit): onClick runs if the button is active, enabled and interactable.</summary>
        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        internal bool m_IsOn;
        internal ToggleEvent m_OnValueChanged = new ToggleEvent();
        public ToggleEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        /// <summary>A new value runs onValueChanged with it.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                m_OnValueChanged.Invoke(value);
            }
        }

        /// <summary>A press (click or submit) flips isOn if the toggle is active, enabled and interactable.</summary>
        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        internal int m_Value;
        internal List<OptionData> m_Options = new List<OptionData>();
        internal DropdownEvent m_OnValueChanged = new DropdownEvent();
        internal Text m_CaptionText;
        internal RectTransform m_Template;
        internal bool m_Expanded;

        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
        public Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
        /// <summary>The list of items: shown only while the dropdown is open.</summary>
        public RectTransform template { get => m_Template; set => m_Template = value; }

        /// <summary>Whether the list is shown (Show opens it, Hide or a choice closes it).</summary>
        public bool IsExpanded => m_Expanded;

        /// <summary>
        /// As in Unity: a new value (clamped to the options; nothing while there are no options) updates the
        /// caption and runs onValueChanged with it.
        /// </summary>
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue()
        {
            if (m_CaptionText == null) return;
            m_CaptionText.text = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text ?? "" : "";
        }

        public void Show()
        {
            if (!IsActive() || !IsInteractable()) return;
            m_Expanded = true;
            if (m_Template != null) m_Template.gameObject.SetActive(true);
        }

        public void Hide()
        {
            m_Expanded = false;
            if (m_Template != null) m_Template.gameObject.SetActive(false);
        }

        void OnDisable() => Hide();
    }
}
