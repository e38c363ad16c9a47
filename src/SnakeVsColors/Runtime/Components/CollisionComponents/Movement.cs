/*
 * Spins the object about z at RotationSpeed degrees per second while moving it along its own local
 * x axis at Speed per second, so together the two bend its path into a circle.
 */
namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    using UnityEngine;

    public class Movement : MonoBehaviour
    {
        public float Speed;
        public float RotationSpeed;

        public void Update()
        {
            float rotation = this.RotationSpeed * Time.deltaTime;
            this.transform.Rotate(0, 0, rotation);

            Vector3 position = new Vector3(this.Speed, 0, 0) * Time.deltaTime;
            this.transform.Translate(position, Space.Self);
        }
    }
}
