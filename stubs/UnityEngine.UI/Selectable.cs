// Stands in for Unity's UI controls: Selectable, Toggle, Slider, InputField keep their state; Toggle and InputField raise
// their events when the player clicks or types (or code sets them), honouring interactable and the CanvasGroups above them.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // Interactable, and no CanvasGroup above says otherwise.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            // Every CanvasGroup up to the root is checked on each call; Unity caches this when
            // groups change and stops at a group with ignoreParentGroups set.
            for (var t = transform; t != null; t = t.parent)
            {
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // Nothing here reads which control is selected.
        public void Select()
        {
        }

        /// <summary>
        /// Empty here; Unity's pointer handlers update the transition (colour tint, sprite swap or
        /// animation), and a press selects the control.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        private bool m_IsOn;

        [SerializeField]
        private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                m_OnValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable
    {
        [SerializeField]
        private float m_MinValue;

        [SerializeField]
        private float m_MaxValue = 1f;

        [SerializeField]
        private float m_Value;

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                m_MinValue = value;
                Set(m_Value);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        /// <summary>
        /// No event is raised; Unity's Slider raises onValueChanged when the value changes and
        /// rounds when wholeNumbers is set.
        /// </summary>
        private void Set(float input)
        {
            m_Value = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private Text m_TextComponent;

        [SerializeField]
        private string m_Text = string.Empty;

        [SerializeField]
        private int m_CharacterLimit;

        [SerializeField]
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; }
        }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set { m_CharacterLimit = Math.Max(0, value); }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                // Only the character limit is applied; Unity also strips null characters, removes
                // newlines and tabs in single-line fields and runs character validation.
                if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit)
                {
                    value = value.Substring(0, m_CharacterLimit);
                }
                if (value == m_Text)
                {
                    return;
                }
                m_Text = value;
                if (m_TextComponent != null)
                {
                    m_TextComponent.text = value;
                }
                m_OnValueChanged.Invoke(value);
            }
        }

        // The player's `type NAME TEXT`: the new text (onValueChanged), then the end of the edit (onEndEdit).
        internal void TypeText(string value)
        {
            if (!IsActive() || !IsInteractable())
            {
                Player.Print(name + " is not interactable");
                return;
            }
            text = value;
            m_OnEndEdit.Invoke(m_Text);
        }
    }
}
