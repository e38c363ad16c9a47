/*
 * Turns Unity pointer callbacks on this object into three events carrying the same
 * PointerEventData: a press sends Touched, each drag step sends UnityDragging, and a release sends
 * Lifted. CurrentData holds the latest pointer data from press to release, so HasTouch is true
 * only in between. Events is built in Awake, so subscribers must wait until it has run.
 */
using HyperCasualCore.Runtime.EventData;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HyperCasualCore.Runtime.Components.InputComponents
{
    public class TouchArea : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public TouchAreaEvents Events { get; private set; }

        public PointerEventData CurrentData { get; private set; }

        public bool HasTouch => CurrentData != null;

        public void OnPointerDown(PointerEventData data)
        {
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
            // Cleared before Lifted is sent, so handlers of Lifted already see HasTouch as false.
            CurrentData = null;
            Events.Lifted.Send(new TouchPointerArgs(data));
        }

        private void Awake()
        {
            Events = new TouchAreaEvents(this);
        }
    }
}
