/*
 * Removes segments the player has passed: when the snake camera is more than 15 units above this
 * end marker, the marker's parent object is destroyed, and the check waits while the driver or
 * camera is missing.
 */
using SnakeVsColors.Runtime.Components.SystemComponents;
using UnityEngine;

namespace SnakeVsColors.Runtime.Components.LevelComponents
{
    public class DestroySegment : MonoBehaviour
    {
        public static LevelDriver Driver => LevelDriver.Instance;
        
        public Camera SnakeCamera => Driver.SnakeCamera;

        public void Update()
        {
            if (Driver == null || SnakeCamera == null)
            {
                return;
            }
            
            if (SnakeCamera.transform.position.y > transform.position.y + 15f)
                Destroy(transform.parent.gameObject);
        }
    }
}
