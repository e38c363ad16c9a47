/*
 * Initialize does nothing except return the component for call chaining.
 */
using UnityEngine;

namespace SnakeVsColors.Runtime.Components.LevelComponents
{
    public class SnakeReviver : MonoBehaviour
    {
        public SnakeReviver Initialize()
        {
            return this;
        }
    }
}
