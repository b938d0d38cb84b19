// Stands in for UnityEngine.EventSystems.RaycastResult: the UI object a raycast hit.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
