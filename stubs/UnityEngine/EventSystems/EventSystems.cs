// Stand-in for the Unity engine (headless, for running the game's scripts here): pointer event data and handler interfaces that the host's pointer events reach.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        internal PointerEventData()
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
