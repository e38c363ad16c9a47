/*
 * Tracks a pointer as a floating stick. A press moves both the centre and the press marker to the
 * pointer, and a drag moves only the press marker. Release clears Pressing but leaves both markers
 * where they were.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace HyperCasualCore.Runtime.Components.InputComponents
{
    public class SpinStick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public RectTransform Center;
        public RectTransform Press;

        public bool Pressing { get; private set; }

        public void OnPointerDown(PointerEventData data)
        {
            Pressing = true;
            Center.anchoredPosition = data.position;
            Press.anchoredPosition = data.position;
        }

        public void OnDrag(PointerEventData data)
        {
            Press.anchoredPosition = data.position;
        }

        public void OnPointerUp(PointerEventData data)
        {
            Pressing = false;
        }
    }
}
