/*
 * Stores a previous and a current vector; nothing here updates them.
 */
using UnityEngine;

namespace HyperCasualCore.Runtime.Components.TransformComponents
{
    public class Velocity : MonoBehaviour
    {
        public Vector3 Previous;
        public Vector3 Current;
    }
}
