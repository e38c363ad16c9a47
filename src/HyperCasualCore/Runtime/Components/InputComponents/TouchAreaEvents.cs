/*
 * Bundles the three touch events, each built with the same sender, so every handler receives the
 * object given to the constructor as sender and the pointer data inside TouchPointerArgs.
 */
using HyperCasualCore.Runtime.Data;
using HyperCasualCore.Runtime.EventData;

namespace HyperCasualCore.Runtime.Components.InputComponents
{
    public class TouchAreaEvents
    {
        public readonly Event<TouchPointerArgs> Touched;
        public readonly Event<TouchPointerArgs> UnityDragging;
        public readonly Event<TouchPointerArgs> Lifted;

        public TouchAreaEvents(object sender)
        {
            Touched = new Event<TouchPointerArgs>(sender);
            UnityDragging = new Event<TouchPointerArgs>(sender);
            Lifted = new Event<TouchPointerArgs>(sender);
        }
    }
}
