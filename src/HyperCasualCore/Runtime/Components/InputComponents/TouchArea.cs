using HyperCasualCore.Runtime.EventData;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HyperCasualCore.Runtime.Components.InputComponents
{
    public class TouchArea : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public TouchAreaEvents Events { get; private set; }

        public PointerEventData CurrentData { get; private set; }

        public bool HasTouch { get; private set; }

        public void OnPointerDown(PointerEventData data)
        {
            HasTouch = true;
            CurrentData = data;
            Events.Touched.Send(new TouchPointerArgs(data));
        }

        public void OnDrag(PointerEventData data)
        {
            CurrentData = data;
            Events.UnityDragging.Send(new TouchPointerArgs(data));
        }

        public void OnPointerUp(PointerEventData data)
        {
            HasTouch = false;
            CurrentData = null;
            Events.Lifted.Send(new TouchPointerArgs(data));
        }

        private void Awake()
        {
            Events = new TouchAreaEvents(this);
        }
    }
}
