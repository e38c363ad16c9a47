/*
 * Carries its object through a list of world points in order at constant speed, then destroys the
 * object. Initialize stores the speed and path and starts MoveOnPath, which runs MoveTo for each
 * node in turn.
 */
namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class PathMovement : MonoBehaviour
    {
        public float Speed;
        public List<Vector3> Path;

        /// <summary>
        /// Returns this so a caller can chain further setup after adding the component.
        /// </summary>
        public PathMovement Initialize(float speed, List<Vector3> path)
        {
            this.Speed = speed;
            this.Path = path;
            this.StartCoroutine(this.MoveOnPath());

            return this;
        }

        private IEnumerator MoveOnPath()
        {
            foreach (Vector3 node in this.Path)
            {
                yield return this.StartCoroutine(this.MoveTo(node));
            }

            // With an empty path this runs at once, so the object is removed 0.1 seconds after
            // Initialize.
            Destroy(this.gameObject, 0.1f);
        }

        private IEnumerator MoveTo(Vector3 target)
        {
            // Only the local copy changes, so the caller's path keeps its own z values while the
            // object moves in its current plane.
            target.z = this.transform.position.z;

            Vector3 reverse_vector = this.transform.position - target;
            Vector3 vector = target - this.transform.position;

            Vector3 direction = vector.normalized;
            Vector3 velocity = direction * this.Speed;

            // The sign starts at -1 while the point lies ahead and becomes positive once a frame's
            // step reaches or passes it, which ends the loop.
            int original_sign = (int)Mathf.Sign(Vector3.Dot(vector, reverse_vector));
            int sign = original_sign;

            while (original_sign == sign)
            {
                yield return null;

                this.transform.Translate(velocity * Time.deltaTime);

                vector = target - this.transform.position;
                sign = (int)Mathf.Sign(Vector3.Dot(vector, reverse_vector));
            }

            this.transform.position = target;
        }
    }
}
