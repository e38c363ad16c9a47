/*
 * Builds a finite level from the Segment templates placed under the LevelDriver. Perform runs
 * three steps in order: GenerateSortedTemplates prepares every child Segment, picks a start, a
 * random run of middle segments and an end, and stores new instances in driver.Templates;
 * PositionTemplates stacks those instances along Y; InitializeSegments clones each one into the
 * live driver.Segments list and wires the last segment's LevelEnd to the driver. Two helpers
 * compiled only under UNITY_EDITOR can bias the level toward a template flagged Priority when the
 * Priority-Sort preference is nonzero.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using HyperCasualCore.Logging;
using HyperCasualCore.Runtime.Extensions.ComponentExtensions;
using HyperCasualCore.Runtime.Extensions.ListExtensions;
using HyperCasualCore.Runtime.Extensions.TransformExtensions;
using HyperCasualCore.Runtime.Utilities.EntityUtilities;
using SnakeVsColors.Runtime.Components.CollisionComponents;
using SnakeVsColors.Runtime.Components.LevelComponents;
using SnakeVsColors.Runtime.Components.SystemComponents;
using SnakeVsColors.Runtime.Extensions.SegmentExtensions;
using SnakeVsColors.Runtime.Extensions.TypeElementExtensions;
using UnityEngine;
using PlayerPrefs = UnityEngine.PlayerPrefs;
using Random = UnityEngine.Random;

namespace SnakeVsColors.Runtime.Utilities.LevelUtilities
{
    public static class GenerateFiniteLayout
    {
        public static void Perform( LevelDriver driver )
        {
            Log.Message( "Level Driver::Generating Level Layout" );
            // Order matters: positioning needs Templates filled, and InitializeSegments copies
            // each template's world position, so it has to run last.
            driver.Templates = GenerateSortedTemplates( driver );
            PositionTemplates( driver );
            InitializeSegments( driver );
        }

        public static void InitializeSegments( LevelDriver driver )
        {
            driver.Segments = new List<Segment>( driver.Templates.Count );

            for (var i = 0; i < driver.Templates.Count; i++)
            {
                var template = driver.Templates[i];
                // Passing true keeps the template's world position under the same parent, so each
                // segment lands at the height PositionTemplates gave it.
                var entity = Object.Instantiate( template.gameObject, template.transform.parent, true );
                // Reuses the template's name, which still carries the "(Clone)" suffix from
                // GenerateRandomSelectedTemplates; RunStatistics strips it when reporting.
                entity.name = template.name;
                // A copy takes the active state of its template, so each one is switched on
                // explicitly.
                entity.SetActive( true );

                var segment = entity.GetComponent<Segment>();
                InitializeSegment( segment );
                driver.Segments.Add( segment );
            }

            // The end template must contain a LevelEnd, since only the last segment is searched
            // for it.
            var endTrigger = driver.Segments.Last().GetComponentInChildren<LevelEnd>();
            endTrigger.Initialize();
            endTrigger.Reached.Call( driver.HandleLevelEndReached );
        }

        static void InitializeSegment( Segment segment )
        {
            // Components are initialized type by type, so every Engine in the segment is set up
            // before any collision helper, spawner or mover, and Blink comes last.
            segment.GetComponentsInChildren<Engine>().InitializeAll();

            segment.GetComponentsInChildren<AddRigidbodyToChildColliders>().InitializeAll();
            segment.GetComponentsInChildren<BlockSnakeMovement>().InitializeAll();
            segment.GetComponentsInChildren<Spawner>().InitializeAll();
            segment.GetComponentsInChildren<AddRigidbodyToSolidChildren>().InitializeAll();
            segment.GetComponentsInChildren<TriggerRigidbodySimulation>().InitializeAll();
            segment.GetComponentsInChildren<PathSpawner>().InitializeAll();
            segment.GetComponentsInChildren<RigidbodySpawner>().InitializeAll();
            segment.GetComponentsInChildren<MoveOnLine>().InitializeAll();
            segment.GetComponentsInChildren<RotatingMovement>().InitializeAll();
            segment.GetComponentsInChildren<Rotator>().InitializeAll();
            segment.GetComponentsInChildren<RotatingSpawner>().InitializeAll();

            segment.GetComponentsInChildren<ColorChange>().InitializeAll();
            segment.GetComponentsInChildren<Solid>().InitializeAll();
            segment.GetComponentsInChildren<LinearMove>().InitializeAll();
            segment.GetComponentsInChildren<LinearMoveLoop>().InitializeAll();
            segment.GetComponentsInChildren<DirectionalPush>().InitializeAll();

            segment.GetComponentsInChildren<Blink>().InitializeAll();
        }

        private static void PositionTemplates( LevelDriver driver )
        {
            var templates = driver.Templates;
            // Stacking starts at the start segment's Size minus 5; e.g. a start Size of 20 puts
            // template 1 at Y 15 and, if that one has Size 10, template 2 at Y 25.
            var currentHeight = templates[0].Size - 5;

            // Index 0 keeps its position, and the last template is placed after the loop at the
            // final accumulated height.
            for (var i = 1; i < templates.Count - 1; ++i)
            {
                templates[i].transform.SetGlobalPositionY( currentHeight );
                currentHeight += templates[i].Size;
            }

            templates.Last().transform.SetGlobalPositionY( currentHeight );
        }

        private static List<Segment> GenerateSortedTemplates( LevelDriver driver )
        {
            // Passing true includes inactive children, so templates disabled in the scene are
            // collected too.
            var unorderedTemplates = driver.GetComponentsInChildren<Segment>( true ).ToList();

            for (var i = 0; i < unorderedTemplates.Count; i++)
            {
                // Priority records whether the template was active in the scene before it is
                // hidden a few lines below.
                unorderedTemplates[i].Priority = unorderedTemplates[i].gameObject.activeSelf;
                unorderedTemplates[i].transform.SetGlobalPositionZ( 2 );
                unorderedTemplates[i].CalculateSegmentSize();
                unorderedTemplates[i].SetActive( false );
                // Every template, start and end included, gets a segment reporter before any copy
                // is made, so each copy carries one.
                GenerateReporter.Segment( unorderedTemplates[i] );
            }

            Segment start = null;
            Segment end = null;
            var middle = new List<Segment>();

            for (var i = 0; i < unorderedTemplates.Count; i++)
            {
                var template = unorderedTemplates[i];

                // Exact names decide the role; if several templates share the start or end name
                // the last one found wins, and if none matches, that slot stays null.
                switch (template.name)
                {
                    case "Start-Segment": start = template; break;
                    case "End-Segment": end = template; break;
                    default: middle.Add( template ); break;
                }
            }

            return GenerateRandomSelectedTemplates( start, middle, end );
        }

        private static List<Segment> GenerateRandomSelectedTemplates( Segment start, List<Segment> middle, Segment end )
        {
            //Create the indexes
            var indexes = new List<int>();
            // Picks come from mainIndexes until it is empty, then from secondaryIndexes, which
            // lets the level ask for more middle segments than one list holds.
            var mainIndexes = middle.GetRandomIndexList();
            var secondaryIndexes = middle.GetRandomIndexList();
            // The two subtracted slots are the start and end; e.g. a target of 8 gives 6 middle
            // segments, or 5 or 7 when the modifier fires.
            var middleAmount = LevelDriver.Instance.TargetSegmentCount + SegmentCountModifier() - 2;

            for (var i = 0; i < middleAmount; i++)
            {
                var list = mainIndexes.Count > 0 ? mainIndexes : secondaryIndexes;
                indexes.Add( list.PopRandom() );
            }

            //Create the finishing part of the list (segment order)
            var segments = new List<Segment> { Object.Instantiate( start ) };

            for (var i = 0; i < indexes.Count; i++)
            {
                var index = indexes[i];
                segments.Add( Object.Instantiate( middle[index] ) );
            }

            segments.Add( Object.Instantiate( end ) );

            return segments;
        }

        private static int SegmentCountModifier()
        {
            // Integer Range excludes the upper bound, so the value is 0 to 99 and only 0 to 4,
            // five chances in a hundred, change the count, split evenly between one more and one
            // fewer.
            var checker = Random.Range( 0, 100 );

            if (checker > 4)
                return 0;

            return Random.value < 0.5f ? 1 : -1;
        }

        [Conditional( "UNITY_EDITOR" )]
        static void ForcePrioritySegment( List<Segment> middle, List<int> main, List<int> secondary )
        {
            // Does nothing unless the Priority-Sort preference exists and is nonzero.
            if (!PlayerPrefs.HasKey( "Priority-Sort" ) || PlayerPrefs.GetInt( "Priority-Sort" ) == 0)
                return;

            // Takes the first middle template that was active in the scene and overwrites every
            // index in both lists with it, so every pick returns that segment.
            var index = middle.FindIndex( element => element.Priority );

            if (index == -1)
                return;

            for (var i = 0; i < main.Count; i++)
                main[i] = index;

            for (var i = 0; i < secondary.Count; i++)
                secondary[i] = index;
        }

        [Conditional( "UNITY_EDITOR" )]
        private static void SelectPriorityInEditor( LevelDriver driver )
        {
            if (!PlayerPrefs.HasKey( "Priority-Sort" ) || PlayerPrefs.GetInt( "Priority-Sort" ) == 0)
                return;

            // When the end template is flagged, the level shrinks to only its start and end.
            if (driver.Templates.Last().Priority)
            {
                var start = driver.Templates[0];
                var end = driver.Templates.Last();
                driver.Templates = new List<Segment> { start, end };
                return;
            }

            // Otherwise the first flagged middle template is swapped into slot 1, right after the
            // start.
            var index = FindFirstPriorityIndex( driver.Templates );

            if (index == -1)
                return;

            var temp = driver.Templates[index];
            driver.Templates[index] = driver.Templates[1];
            driver.Templates[1] = temp;
        }

        private static int FindFirstPriorityIndex( List<Segment> segments )
        {
            // Skips index 0 and the last index, so the start and end are never returned.
            for (var i = 1; i < segments.Count - 1; i++)
            {
                if (segments[i].Priority)
                    return i;
            }

            return -1;
        }
    }
}
