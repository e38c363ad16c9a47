/*
 * Holds a target Transform and a Color. Both setters return this, so calls can be chained, for
 * example SetTarget(t).SetColor(c).
 */
using UnityEngine;

namespace SnakeVsColors.Editing.Components
{



    public class DrawConnection : MonoBehaviour
    {
        public Transform Target;
        public Color Color;

        public DrawConnection SetTarget(Transform target)
        {
            Target = target;
            return this;
        }

        public DrawConnection SetColor(Color color)
        {
            Color = color;
            return this;
        }
    }
}
