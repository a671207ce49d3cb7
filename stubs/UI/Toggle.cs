// Stand-in for UnityEngine.UI.Toggle and ToggleGroup (Unity UI, not available on .NET).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool m_IsOn;
        ToggleGroup m_Group;
        ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                ToggleGroup old = m_Group;
                if (old != null)
                    old.UnregisterToggle(this);
                m_Group = value;
                if (value == null)
                    return;
                value.RegisterToggle(this);
                if (value != old && m_IsOn && IsActive())
                    value.NotifyToggleOn(this);
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                if (m_Group != null && IsActive())
                {
                    if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                    {
                        m_IsOn = true;
                        m_Group.NotifyToggleOn(this);
                    }
                }
                m_OnValueChanged.Invoke(m_IsOn);
            }
        }

        /// <summary>
        /// Unity joins the group on enable and leaves it on disable; here membership lasts from
        /// Awake until destruction, so a disabled toggle stays listed.
        /// </summary>
        protected internal override void EngineAwake()
        {
            base.EngineAwake();
            if (m_Group != null)
                m_Group.RegisterToggle(this);
        }

        protected internal override void EngineOnDestroy()
        {
            if (m_Group != null)
                m_Group.UnregisterToggle(this);
            base.EngineOnDestroy();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
                return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        bool m_AllowSwitchOff;
        [NonSerialized]
        List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        List<Toggle> Toggles
        {
            get
            {
                if (m_Toggles == null)
                    m_Toggles = new List<Toggle>();
                return m_Toggles;
            }
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!Toggles.Contains(toggle))
                Toggles.Add(toggle);
        }

        public void UnregisterToggle(Toggle toggle)
        {
            Toggles.Remove(toggle);
        }

        /// <summary>
        /// Unity throws when the toggle is not registered with this group; here any toggle is
        /// accepted.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in new List<Toggle>(Toggles))
            {
                if (other != toggle && other != null && other.IsActive())
                    other.isOn = false;
            }
        }

        public bool AnyTogglesOn()
        {
            foreach (Toggle t in Toggles)
            {
                if (t != null && t.isOn && t.IsActive())
                    return true;
            }
            return false;
        }
    }
}
