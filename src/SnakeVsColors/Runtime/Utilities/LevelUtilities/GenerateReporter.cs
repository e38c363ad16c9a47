/*
 * Adds trigger strips to a segment as child objects on the Obstacle layer. Segment creates one
 * SegmentReporter strip, while Score creates two ScoreReporter strips: one where GenerateEntity
 * places it and one raised by three quarters of the segment's Size.
 */
using HyperCasualCore.Runtime.Extensions.EntityExtensions;
using HyperCasualCore.Runtime.Utilities.EntityUtilities;
using SnakeVsColors.Runtime.Components.CollisionComponents;
using SnakeVsColors.Runtime.Components.LevelComponents;
using UnityEngine;

namespace SnakeVsColors.Runtime.Utilities.LevelUtilities
{
    public static class GenerateReporter
    {
        public static void Segment( Segment segment )
        {
            var reporterEntity = GenerateEntity.Perform( "Segment-Reporter", segment.transform ).SetLayer( "Obstacle" );
            var collider = reporterEntity.AddComponent<BoxCollider2D>();
            collider.isTrigger = true;
            reporterEntity.AddComponent<SegmentReporter>();
            // Scaling to 100 by 2 stretches the box collider into a wide, thin horizontal strip.
            reporterEntity.transform.localScale = new Vector3( 100, 2, 1 );
        }

        public static void Score( Segment segment )
        {
            var bottomReporterEntity = GenerateEntity.Perform( "Score-Reporter-Bottom", segment.transform ).SetLayer( "Obstacle" );
            var bottomCollider = bottomReporterEntity.AddComponent<BoxCollider2D>();
            bottomCollider.isTrigger = true;
            bottomReporterEntity.AddComponent<ScoreReporter>();
            bottomReporterEntity.transform.localScale = new Vector3( 100, 2, 1 );

            var topReporterEntity = GenerateEntity.Perform( "Score-Reporter-Top", segment.transform ).SetLayer( "Obstacle" );
            var topCollider = topReporterEntity.AddComponent<BoxCollider2D>();
            topCollider.isTrigger = true;
            topReporterEntity.AddComponent<ScoreReporter>();
            // The offset is applied in world space; e.g. a segment of Size 20 puts the top strip
            // 15 units above the bottom one.
            topReporterEntity.transform.position += new Vector3( 0, segment.Size * 0.75f, 0 );
            topReporterEntity.transform.localScale = new Vector3( 100, 2, 1 );
        }
    }
}
