/*
 * Turns a pointer press on this UI element into a plain C# Pressed event, raised through the Raise
 * extension, so other scripts can subscribe to it.
 */
using System;
using HyperCasualCore.Runtime.Extensions.ObjectExtensions;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
    public class PointerDownEvent : MonoBehaviour, IPointerDownHandler
    {
        // Events
        public event EventHandler Pressed;

        public void OnPointerDown(PointerEventData data)
        {
            this.Raise(Pressed);
        }
    }
}
