// Stands in for UnityEngine.EventSystems.PointerEventData: a pointer's screen position.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
    }
}
