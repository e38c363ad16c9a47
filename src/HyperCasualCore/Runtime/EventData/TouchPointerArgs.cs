/*
 * Wraps one PointerEventData as event arguments; the reference cannot change once the object is
 * built.
 */
using System;
using UnityEngine.EventSystems;

namespace HyperCasualCore.Runtime.EventData
{
    public class TouchPointerArgs : EventArgs
    {
        public readonly PointerEventData Data;

        public TouchPointerArgs(PointerEventData data)
        {
            Data = data;
        }
    }
}
