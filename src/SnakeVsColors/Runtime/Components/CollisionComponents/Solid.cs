/*
 * A colored obstacle that either kills the snake or lets it pass, depending on how the snake's
 * color compares with its own Target color. Initialize paints the sprite, makes the collider solid
 * and moves the object to the Obstacle layer. HandleSnake then decides on each contact.
 */
namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    using SnakeVsColors.Runtime.Component.SnakeComponents;
    using SnakeVsColors.Runtime.Data;
    using SnakeVsColors.Runtime.Enums;
    using HyperCasualCore.Runtime.Extensions;
    using HyperCasualCore.Runtime.Extensions.ComponentExtensions;
    using HyperCasualCore.Runtime.Extensions.EntityExtensions;
    using UnityEngine;

    public class Solid : CollisionElement
    {
        public ColorStateType Target;

        public Collider2D Collider { get; private set; }

        public override void Initialize()
        {
            this.GetComponent<SpriteRenderer>().color = ColorMap.Instance.GetColor(this.Target);

            // Must run before HandleSnake, which uses Collider.
            this.Collider = this.GetComponent<Collider2D>()
                .SetIsTrigger(false);

            this.gameObject.SetLayer("Obstacle");
        }

        public void HandleSnake(Snake snake)
        {
            if (snake.Lifecycle != SnakeLifecycle.Alive)
            {
                return;
            }

            bool should_kill_snake = this.CheckShouldKillSnake(snake);
            if (should_kill_snake)
            {
                snake.Kill(this);
            }

            // The collider stays on only when it kills. Otherwise it is turned off so the snake
            // passes through.
            this.Collider.SetColliderEnable(should_kill_snake);
        }

        /// <summary>
        /// For example, a Red target kills a Blue snake but not a Red or White one, while a White
        /// target kills only a White snake.
        /// </summary>
        private bool CheckShouldKillSnake(Snake snake)
        {
            if (this.Target == ColorStateType.White)
            {
                return snake.StateType == ColorStateType.White;
            }

            return snake.StateType != ColorStateType.White && snake.StateType != this.Target;
        }
    }
}
