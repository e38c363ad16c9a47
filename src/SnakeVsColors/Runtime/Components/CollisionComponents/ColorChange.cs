/*
 * A pickup that cycles through the ColorMap colors until the snake touches it. On contact it sets
 * the snake's color state, speed type and vertical speed, then disables itself. Initialize puts
 * the object on the Obstacle layer and starts the color loop, which stops once the object is
 * deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SnakeVsColors.Runtime.Component.SnakeComponents;
using SnakeVsColors.Runtime.Data;
using SnakeVsColors.Runtime.Enums;

namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    public class ColorChange : CollisionElement
    {
        public ColorStateType Target;
        public SpeedType Speed;

        public override void Initialize()
        {
            gameObject.layer = LayerMask.NameToLayer("Obstacle");

            // Shows the first color right away so the sprite does not keep its previous color
            // during the first 0.03 second wait.
            var color = ColorMap.Instance.States[0].Color;
            
            GetComponent<SpriteRenderer>().color = color;

            StartCoroutine(Blink());
        }
        
        private void OnTriggerEnter2D(Collider2D other)
        {
            var snake = other.GetComponent<Snake>();

            if (snake == null)
            {
                return;
            }
                
            snake.ChangeState(Target);
            snake.Speed = Speed;
            // VerticalSpeed is looked up from GameDesign using the same Speed, which keeps the two
            // values in step.
            snake.VerticalSpeed = GameDesign.Instance.SnakeSpeed.GetSpeed(Speed);
            
            gameObject.SetActive(false);
        }

        private IEnumerator Blink()
        {
            var sprite_renderer = GetComponent<SpriteRenderer>();
            var color_list = GenerateColorList();

            while (true)
            {
                for (int i = 0; i < color_list.Count; i++)
                {
                    // Each color waits 0.03 s before it is shown, so a full four-color cycle takes
                    // 0.12 s.
                    yield return new WaitForSeconds(0.03f);
                    sprite_renderer.color = color_list[i];
                }
            }
        }

        /// <summary>
        /// Needs at least four ColorMap states and uses indices 0, 3, 2, 1 in that order.
        /// </summary>
        private static List<Color> GenerateColorList()
        {
            var colors = ColorMap.Instance.States;

            var list = new List<Color>(colors.Count)
            {
                colors[0].Color,
                colors[3].Color,
                colors[2].Color,
                colors[1].Color
            };

            return list;
        }
    }
}
