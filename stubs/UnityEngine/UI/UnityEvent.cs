// Stands in for UnityEngine.Events.UnityEvent: listeners added in code, run in order by Invoke. They are runtime
// state, not serialized, so a copied object starts with none (as Unity keeps only persistent calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> _listeners;

        List<UnityAction> Listeners { get { return _listeners ?? (_listeners = new List<UnityAction>()); } }

        public void AddListener(UnityAction call) { Listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in Listeners.ToArray()) call();
        }
    }
}
