/*
 * Returns an orthographic camera's view box, centered on the camera and with zero depth; size 5 at
 * aspect 16:9 gives 17.8 by 10.
 */
using UnityEngine;

namespace Code.HyperCasualCore.Runtime.Extensions.CameraExtensions
{
    public static class CameraExtensions
    {
        public static Bounds OrthographicBounds(this Camera camera)
        {
            float height = camera.orthographicSize * 2f;

            return new Bounds(camera.transform.position, new Vector3(height * camera.aspect, height, 0f));
        }
    }
}
