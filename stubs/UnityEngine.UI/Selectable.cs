// Stands in for Selectable, Button, Toggle, ToggleGroup and Slider of Unity's UI package (not rebuilt): a click acts only on an active, enabled, interactable control.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        /// <summary>
        /// The target graphic is only stored here, but Unity's Selectable tints it on state changes
        /// such as pressed or disabled.
        /// </summary>
        public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }

        /// <summary>
        /// Only the interactable flag counts here, but Unity's Selectable also returns false when
        /// an enclosing CanvasGroup forbids interaction.
        /// </summary>
        public virtual bool IsInteractable() => m_Interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!isActiveAndEnabled || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group { get => m_Group; set => SetToggleGroup(value, true); }

        public bool isOn { get => m_IsOn; set => Set(value); }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetToggleGroup(m_Group, false);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
            base.OnDisable();
        }

        void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
            if (setMemberValue) m_Group = newGroup;
            if (newGroup != null && isActiveAndEnabled)
            {
                newGroup.RegisterToggle(this);
                if (m_IsOn) newGroup.NotifyToggleOn(this);
            }
        }

        // A group that may not be switched off keeps this toggle on; then nothing changes and nothing is raised.
        internal void Set(bool value, bool sendCallback = true)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled
                && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this, sendCallback);
            }
            // Unity's Toggle still raises onValueChanged with true when the group forces it back
            // on, but this stub returns without raising it.
            if (m_IsOn != value) return;
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!isActiveAndEnabled || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;

        readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        protected override void Start()
        {
            EnsureValidState();
            base.Start();
        }

        protected override void OnEnable()
        {
            EnsureValidState();
            base.OnEnable();
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle);
        }

        public void UnregisterToggle(Toggle toggle) => m_Toggles.Remove(toggle);

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            // There is no check here that the toggle is registered, but Unity's ToggleGroup throws
            // an ArgumentException when the toggle is not part of the group.
            foreach (Toggle other in m_Toggles.ToArray())
                if (other != toggle) other.Set(false, sendCallback);
        }

        public bool AnyTogglesOn() => m_Toggles.Exists(t => t.isOn);

        // With switch-off not allowed, exactly one registered toggle stays on.
        public void EnsureValidState()
        {
            if (!m_AllowSwitchOff && !AnyTogglesOn() && m_Toggles.Count != 0)
            {
                m_Toggles[0].isOn = true;
                NotifyToggleOn(m_Toggles[0]);
            }
            Toggle first = m_Toggles.Find(t => t.isOn);
            foreach (Toggle toggle in m_Toggles.ToArray())
                if (toggle.isOn && toggle != first) toggle.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] protected float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public virtual float value { get => m_Value; set => Set(value); }
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        void Set(float input)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == newValue) return;
            m_Value = newValue;
            m_OnValueChanged.Invoke(newValue);
        }
    }
}
