// Stands in for UnityEngine.UI.Button: a click runs its onClick listeners when it is active and interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] bool m_Interactable = true;
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public ButtonClickedEvent onClick
        {
            get { return m_OnClick ?? (m_OnClick = new ButtonClickedEvent()); }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && m_Interactable) onClick.Invoke();
        }
    }
}
