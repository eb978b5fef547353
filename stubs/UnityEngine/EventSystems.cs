// Stand-in for the Unity engine's event triggers (UnityEngine.EventSystems), written from this project's
// callers: the host sends OnPointerClick to an object as the engine's event system would. Not the engine's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerClick }

    public class BaseEventData
    {
    }

    public class EventTrigger : MonoBehaviour
    {
        public List<Entry> triggers;

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public class TriggerEvent
        {
            Action<BaseEventData> calls;

            public void AddListener(Action<BaseEventData> call_)
            {
                calls += call_;
            }
            internal void Invoke(BaseEventData eventData_)
            {
                if (calls != null) calls(eventData_);
            }
        }

        public void OnPointerClick(BaseEventData eventData_)
        {
            foreach (Entry entry in triggers.ToArray())
            {
                if (entry.eventID == EventTriggerType.PointerClick) entry.callback.Invoke(eventData_);
            }
        }
    }
}
