/*
 * Holds per-segment layout data: Size spaces the next segment, ExtraReviveOffset lowers the revive
 * point, and EndMarker receives the DestroySegment component.
 */
using SnakeVsColors.Runtime.Component.SnakeComponents;
using SnakeVsColors.Runtime.Components.CollisionComponents;
using SnakeVsColors.Runtime.Components.SystemComponents;
using UnityEngine;

namespace SnakeVsColors.Runtime.Components.LevelComponents
{
    public class Segment: MonoBehaviour
    {
        public float Size;
        public bool Priority;
        public float ExtraReviveOffset;

        public GameObject EndMarker;
        
        public float SceneDistance;
        public float SceneStart;

        
    }
}
