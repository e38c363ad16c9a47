/*
 * Each frame, draws a debug line from a SpinStick's center to its press point while the stick is
 * pressed. When it is not pressed, both endpoints collapse to the origin. The center and press
 * objects are shown only while pressing.
 */
using HyperCasualCore.Runtime.Components.InputComponents;
using HyperCasualCore.Runtime.Extensions.ComponentExtensions;
using UnityEngine;

namespace HyperCasualCore.Testing.Components
{
    public class DrawSpinstick : MonoBehaviour
    {
        public SpinStick Stick;
        public LineRenderer Line;

        public void Update()
        {
            // Endpoints use anchoredPosition3D, so they are relative to each RectTransform's
            // anchors rather than world space.
            Line.SetPosition(0, Stick.Pressing ? Stick.Center.anchoredPosition3D : Vector3.zero);
            Line.SetPosition(1, Stick.Pressing ? Stick.Press.anchoredPosition3D : Vector3.zero);

            Stick.Center.SetActive(Stick.Pressing);
            Stick.Press.SetActive(Stick.Pressing);
        }
    }
}
