// Stand-in for UnityEngine.EventSystems.BaseEventData and PointerEventData (Unity UI, not available on .NET).
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}
