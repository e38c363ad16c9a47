/*
 * Checks every frame and destroys its object once it sits more than RigidbodySpawner.StopDistance
 * below the snake's head. RigidbodySpawner adds it to each clone. Objects without a Rigidbody2D
 * are never removed by it.
 */
using SnakeVsColors.Runtime.Component.SnakeComponents;
using SnakeVsColors.Runtime.Components.CollisionComponents;
using UnityEngine;

public class TimedAutoDeactivate : MonoBehaviour
{
    public Rigidbody2D Body { get; private set; }

    public void Start()
    {
        this.Body = this.GetComponent<Rigidbody2D>();
    }

    public void Update()
    {
        if (Snake.Instance == null)
        {
            return;
        }

        float position = this.transform.position.y;
        // For example, a head at y = 40 gives a threshold of 35, so an object at y = 34 is
        // removed.
        float snake_waiting = Snake.Instance.Head.position.y - RigidbodySpawner.StopDistance;

        if (position < snake_waiting)
        {
            var rigidbody = this.GetComponent<Rigidbody2D>();
            if (rigidbody == null)
            {
                return;
            }

            // Stops the body first, since Destroy takes effect only at the end of the frame.
            this.Body.isKinematic = true;
            this.Body.velocity = Vector3.zero;
            Destroy(this.gameObject);
        }
    }
}
