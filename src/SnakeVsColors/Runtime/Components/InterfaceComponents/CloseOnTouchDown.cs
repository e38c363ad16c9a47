/*
 * Hides the Target object as soon as a pointer press lands on this UI element, using Unity's
 * pointer-down callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
    public class CloseOnTouchDown : MonoBehaviour, IPointerDownHandler
    {
        // Public Fields
        public GameObject Target;

        public void OnPointerDown(PointerEventData data)
        {
            Target.SetActive(false);
        }
    }
}
