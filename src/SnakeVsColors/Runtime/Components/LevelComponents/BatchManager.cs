using System;
using System.Collections.Generic;
using System.Linq;
using HyperCasualCore.Runtime.Extensions;
using HyperCasualCore.Runtime.Extensions.ComponentExtensions;
using HyperCasualCore.Runtime.Extensions.ListExtensions;
using HyperCasualCore.Runtime.Extensions.TransformExtensions;
using SnakeVsColors.Logging;
using SnakeVsColors.Runtime.Component.SnakeComponents;
using SnakeVsColors.Runtime.Components.CollisionComponents;
using SnakeVsColors.Runtime.Components.InterfaceComponents;
using SnakeVsColors.Runtime.Components.SystemComponents;
using SnakeVsColors.Runtime.Data;
using SnakeVsColors.Runtime.Extensions;
using SnakeVsColors.Runtime.Extensions.SegmentExtensions;
using SnakeVsColors.Runtime.Extensions.TypeElementExtensions;
using SnakeVsColors.Runtime.Utilities;
using SnakeVsColors.Runtime.Utilities.LevelUtilities;
using UnityEngine;
using EndlessRunCounter = SnakeVsColors.Runtime.Utilities.EndlessUtilities.EndlessRunCounter;

namespace SnakeVsColors.Runtime.Components.LevelComponents
{
    public class BatchManager : MonoBehaviour
    {
        // Properties
        // -------------------------------
        
        public static Snake Snake => LevelDriver.Instance.Snake;
        public static Camera SnakeCamera => LevelDriver.Instance.SnakeCamera;
        public static int SegmentsPassed
        {
            get => ScoreManager.Instance.SegmentsPassed;
            set => ScoreManager.Instance.SegmentsPassed = value;
        }

        // Serialized Fields
        // -------------------------------

        public Segment StartSegmentTemplate;

        public List<Segment> Templates;

        // Non Serialized Fields
        // -------------------------------

        public Segment StartSegment;
        
        public List<KeyedSegment> Segments;
        
        public int TotalGeneratedSegments;
        
        public float NextSegmentPosition;
        
        public Segment CurrentSegment;
        
        
        // Public
        // -------------------------------

        /**
         * Move the Snake back to the safe/ checkpoint segment
         */
        public void ReviveSnake()
        {
            // Hide the Snake
            Snake.SetActive(false);
            
            // Get the Segement where we need to Revive Snake
            if (CurrentSegment == StartSegment) ReviveInFirstSegment();
            else ReviveInBatchSegment();

            // Revive Snake
            Snake.Revive(CurrentSegment);
            
            // Show Snake
            Snake.SetActive(true);
            
            // Make Snake Invulnerable
            Snake.TriggerTimedInvulnerability();
            
            // Re - Initalize the pulling back Snake
            SnakeCamera.GetComponentInParent<PullSnake>().ReInitialize(Snake);
            

            // Track Analytics
            // -------------------------------
            
            // Reset The Counter
            SegmentsPassed = 0;
            // Increment Run Count
            EndlessRunCounter.IncrementRunCount();
            // Send Delta
            SendDeltaEvent.missionStarted();
        }
        

        /**
         * Initialize the first segment and generate the second segment
         * 1. Do this first.
         */
        public BatchManager Initialize()
        {
            // 1. Scan and generate templates from child components.
            GenerateTemplateList();

            // 2. Generate the list that tracks the active Segments
            Segments = new List<KeyedSegment>();
            
            // 3. Generates the first segment
            StartSegment = Instantiate(StartSegmentTemplate);
            CurrentSegment = InitializeSegment(StartSegment);
            
            // 3.1 Destroy components that we won't need.
            StartSegment.RemoveComponentsInChildren<ScoreReporter>();
            
            // 4. Increment the total generated segment variable
            TotalGeneratedSegments = 1;
            
            // 5. Reset the Segments Passed variable
            SegmentsPassed = 0;
            
            // 6. Calculate the position of next segment and store it in current
            NextSegmentPosition = StartSegment.Size - 5f;
            
            // 7. Generate the initial batch of segments
            GenerateNewSegments(2);

            // 8. Return for method call chaining
            return this;
        }

        


        // Private
        // -------------------------------

        private void GenerateNewSegments(int count)
        {
            // Track the amount of segments we created.
            TotalGeneratedSegments += count;
            
            // Get a list of random segments,
            // One for each segment to generate
            List<KeyedSegment> next_batch = GenerateRandomSegmentList(count);
            
            // Do the Expensive Instantiation and Configuration
            // outside update method
            InitializeSegments(next_batch);
            
            // Register element in list
            for (int i = 0; i < next_batch.Count; i++)
            {
                // Place the current batch at the start so older elements can be accessible 
                Segments.Insert(0, next_batch[i]);   
            }
            
            RegisterNextGenerator(Segments);
        }

        private void RegisterNextGenerator(List<KeyedSegment> segments)
        {
            // The total segment count is always going to
            // be bigger than 1 here, the first segment is used for the reference/ forced point for safe revive 
            KeyedSegment segment = segments[1];
            
            // Adds a Segment Reporter to the first element to generate next batch
            SegmentReporter reporter = segment.Target.GetComponentInChildren<SegmentReporter>();
            reporter.Triggered += TriggerNextBatch;
        }

        private void InitializeSegments(List<KeyedSegment> batch)
        {
            for (var i = 0; i < batch.Count; i++)
            {
                Segment segment = batch[i].Target;
                
                // Move to position
                segment.transform.SetGlobalPositionY(NextSegmentPosition);
                
                InitializeSegment(batch[i].Target);
                
                // Calculate the position for the next segment
                NextSegmentPosition += segment.Size;

                // Offset the segment based on the previous obstacles.. 
                NextSegmentPosition += GameDesign.Instance.EndlessStartVerticalOffset.GetValue();
            }
        }

        private void TriggerNextBatch(object sender, EventArgs args)
        {
            GenerateNewSegments(1);
        }
        
        // Segment Template Generation
        
        private List<KeyedSegment> GenerateRandomSegmentList(int count)
        {
            List<KeyedSegment> segments = new List<KeyedSegment>(count);

            for (var i = 0; i < count; i++)
            {
                segments.Add(new KeyedSegment(GetRandomTemplate()));
            }

            return segments;
        }


        /**
         * Gets called on each segment to configure all required components and store a reference
         * to the current marker used for Snake Revive
         * <param name="segment">Segment object, template or instantiated</param>
         * <returns>Returns the Segment for Method Chaining</returns>
         */
        private Segment InitializeSegment(Segment segment)
        {
            // Enable the layer
            segment.SetActive(true);
            
            // Add the behaviour to destroy the layer
            segment.EndMarker.AddComponent<DestroySegment>();
            
            // Prepare the collider components
            segment.GetComponentsInChildren<Engine>()
                   .InitializeAll();
            
            segment.GetComponentsInChildren<AddRigidbodyToChildColliders>()
                   .InitializeAll();
            
            segment.GetComponentsInChildren<BlockSnakeMovement>()
                   .InitializeAll();
            
            // Prepare Spawner Component
            segment.GetComponentsInChildren<Spawner>()
                   .InitializeAll();
                
            // Prepare the ground rigidbody Elements
            // This must be called before path-spawners are
            // This must be called before RigidbodySpawners are called
            segment.GetComponentsInChildren<AddRigidbodyToSolidChildren>()
                .InitializeAll();
            
            segment.GetComponentsInChildren<TriggerRigidbodySimulation>()
                .InitializeAll();

            // Initialize PathSpawners
            // This must be called after AddRigidbodyToSolidChildren is called
            segment.GetComponentsInChildren<PathSpawner>()
                .InitializeAll();
            
            // Initialize RigidbodySpawners
            // This must be called after AddRigidbodyToSolidChildren is called
            segment.GetComponentsInChildren<RigidbodySpawner>()
                .InitializeAll();
            
            // Move control components
            segment.GetComponentsInChildren<MoveOnLine>()
                .InitializeAll();

            segment.GetComponentsInChildren<RotatingMovement>()
                .InitializeAll();
            
            segment.GetComponentsInChildren<Rotator>()
                .InitializeAll();
            
            segment.GetComponentsInChildren<ColorChange>()
                .InitializeAll();
            
            // Make sure that solids are rigidbodies
            segment.GetComponentsInChildren<Solid>()
                .InitializeAll();

            segment.GetComponentsInChildren<LinearMove>()
                .InitializeAll();
            
            segment.GetComponentsInChildren<Blink>()
                .InitializeAll();
            
            segment.GetComponentsInChildren<LinearMoveLoop>()
                .InitializeAll();

            // Initialize directinal push elements
            segment.GetComponentsInChildren<DirectionalPush>()
                .InitializeAll();

            // Make Each Spawner Generate the rotation
            segment.GetComponentsInChildren<RotatingSpawner>()
                .InitializeAll();
            
            // Register the Segment-Reached behaviour as observable by the Segment Marker
            segment.GetComponentInChildren<SegmentReporter>().Triggered += HandleSegmentReached;
            
            // Return the segment for method chaining
            return segment;
        }

        private void HandleSegmentReached(object sender, EventArgs e)
        {
            SegmentReporter reporter = (SegmentReporter) sender;
            CurrentSegment = reporter.GetComponentInParent<Segment>();
            SegmentsPassed++;
        }


        /**
         * Create a template list from child components
         * Will deactivate all segments, so these must be instantiated to be used.
         */
        private void GenerateTemplateList()
        {
            var elements = GetComponentsInChildren<Segment>(true).ToList();
            
            Templates = new List<Segment>(elements.Count - 1);

            for (var i = 0; i < elements.Count; i++)
            {
                Segment segment = elements[i];
                segment.Priority = segment.gameObject.activeSelf;
                segment.transform.SetGlobalPositionZ(2f);
                segment.CalculateSegmentSize();
                GenerateReporter.Score(segment);
                GenerateReporter.Segment(segment);
                segment.SetActive(false);

                // Save the reference to start segment aside
                if (segment.name == "Start-Segment")
                {
                    StartSegmentTemplate = segment;
                    continue;
                }
                
                Templates.Add(segment);
            }
        }

        private Segment GetRandomTemplate()
        {
            if (Debug.isDebugBuild && SegmentSelectionField.Selected > 0)
                return FindSegment(SegmentSelectionField.Selected);
            
            return Templates.GetRandom();
        }

        private Segment FindSegment(int index)
        {
            // Query the segment by name
            string segment_name = string.Format("Segment-{0}", index);

            Segment segment = Templates.FirstOrDefault(element => element.name == segment_name);

            // If one was found, return it
            // otherwise create one randomly.
            return segment != null ? segment : Templates.GetRandom();
        }

        private void ReviveInBatchSegment()
        {
            // Revive in batch segment needs as well to:
            // 1. Delete segments up to the current segment
            // 2. Re-initialize every segment until the current segment
            // 3. Reset the reporters, so it actually correctly generates 
            
            // 1. DELETE SEGMENTS | UP TO CURRENT
            var current_index = Segments.FindIndex(element => element.Target == CurrentSegment);
            for (var i = Segments.Count - 1; i >= 0; i--)
            {
                KeyedSegment current = Segments[i];
                if (current.Target == null)
                {
                    Segments.RemoveAt(i);
                    continue;
                }

                // Get the initial position
                Vector3 position = current.Target.transform.position;
                
                // Destroy the obstacle
                Destroy(current.Target.gameObject);
                
                // Remove the segments behind the current segment in the list
                if (current_index < i)
                {
                    Segments.RemoveAt(i);
                    continue;
                }
                
                // re-instantiate the value from the template
                current.Target = Instantiate(current.Template);
                if (i == current_index) CurrentSegment = current.Target;
                
                // Move to the new one to initial position
                current.Target.transform.position = position;
                
                // Initialize the segment
                InitializeSegment(current.Target);
                
                // Send it active
                current.Target.SetActive(true);
            }
            
            // Register the reporter
            RegisterNextGenerator(Segments);
        }

        private void ReviveInFirstSegment()
        {
            // Destroy the original one
            Destroy(StartSegment.gameObject);
            
            // Create a new one
            StartSegment = Instantiate(StartSegmentTemplate);
            CurrentSegment = InitializeSegment(StartSegment);
            StartSegment.RemoveComponentsInChildren<ScoreReporter>();
            
            // Destroy all segments
            foreach (KeyedSegment keyedSegment in Segments)
            {
                // Cache the base position
                Vector3 position = keyedSegment.Target.transform.position;
                
                // Destroy the original object
                Destroy(keyedSegment.Target.gameObject);
                
                // Re-instantiate the value from the template
                keyedSegment.Target = Instantiate(keyedSegment.Template);
                
                // Move to the new one to initial position
                keyedSegment.Target.transform.position = position;
                
                // Initialize the segment
                InitializeSegment(keyedSegment.Target);
            }
            
            // Register the reporter
            RegisterNextGenerator(Segments);
        }

        // Auxiliary class
        [Serializable]
        public class KeyedSegment
        {
            public KeyedSegment(Segment template)
            {
                Template = template;
                Target = Instantiate(template);
                Target.name = template.name;
            }

            public Segment Template;
            public Segment Target;
        }
    }
}
