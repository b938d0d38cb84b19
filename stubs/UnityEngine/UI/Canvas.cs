// Stands in for UnityEngine.Canvas: marks the root of a UI tree; its render mode and sorting order decide raycast order.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] int m_SortingOrder;

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }
}
