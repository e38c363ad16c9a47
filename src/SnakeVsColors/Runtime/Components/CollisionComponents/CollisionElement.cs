/*
 * A base class whose virtual Initialize does nothing unless a subclass overrides it.
 */
using UnityEngine;

namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    public class CollisionElement : MonoBehaviour
    {
        public virtual void Initialize()
        {
        }
    }
}
