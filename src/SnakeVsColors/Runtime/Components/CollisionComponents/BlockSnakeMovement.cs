/*
 * Adds no behavior of its own and inherits CollisionElement's empty Initialize.
 */
using UnityEngine;
using SnakeVsColors.Runtime.Component.SnakeComponents;

namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    public class BlockSnakeMovement : CollisionElement
    {
    }
}
