/*
 * Drives gameplay both through the fully launched game and with parts built directly in the test.
 * Scene-level tests launch, pick a mode and advance simulated time with Run, Steer and RunFrame.
 * They then inspect the LevelDriver, Snake, ScoreManager and BatchManager instances. Unit-style
 * tests spawn a snake and single parts and feed them collisions by hand. Touch replaces the
 * physics step by sending OnTriggerEnter2D with the other object's collider, so trigger handlers
 * run synchronously inside the test.
 */
using System;
using System.Linq;
using System.Reflection;
using Play;
using SnakeVsColors.Runtime.Component.SnakeComponents;
using SnakeVsColors.Runtime.Components.CollisionComponents;
using SnakeVsColors.Runtime.Components.LevelComponents;
using SnakeVsColors.Runtime.Components.SystemComponents;
using SnakeVsColors.Runtime.Data;
using SnakeVsColors.Runtime.Enums;
using SnakeVsColors.Runtime.Extensions.SegmentExtensions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class PlayTests : GameTest
    {
        /// <summary>
        /// Sends the trigger message directly, so no physics step is needed. With
        /// DontRequireReceiver, a target without a handler is skipped instead of logging an error.
        /// </summary>
        private static void Touch(Component target, Component other) =>
            target.gameObject.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>(), SendMessageOptions.DontRequireReceiver);

        [Fact]
        public void FiniteLevelSteersSwitchesColourAndEndsWithProgressSavedThenNextStartsTheNextLevel()
        {
            Launch();
            Tap("Levels");
            Run(1f);
            // A finite level has its level scene, the level UI scene and the debug UI scene loaded
            // together.
            Assert.True(SceneLoaded("Level-01") && SceneLoaded("Level-UI") && SceneLoaded("Debug-UI"));
            var driver = LevelDriver.Instance;
            var snake = Snake.Instance;
            Assert.StartsWith("Start-Segment", driver.Segments.First().name);
            Assert.StartsWith("End-Segment", driver.Segments.Last().name);
            // The counter is 1-based: at segment index 0 it reads "1/" followed by the segment
            // count.
            Assert.Equal("1/" + driver.Segments.Count, Text("SegmentCount"));
            var y = snake.transform.position.y;

            // After 1.5 seconds at the normal vertical speed of 5, the snake has climbed well over
            // 3 units (about 7.5). It starts red at normal speed.
            Run(1.5f);
            Assert.True(snake.transform.position.y > y + 3f);
            Assert.Equal(ColorStateType.Red, snake.StateType);
            Assert.Equal(SpeedType.Normal, snake.Speed);
            Assert.Equal(5f, snake.VerticalSpeed);

            // An oversized steer is clamped, so the target x stops at 4.5. A steer of -180 then
            // brings the snake to about 3 within a second.
            Steer(5000f);
            Assert.Equal(4.5f, snake.NextPositionX, 3);
            Steer(-180f);
            Run(1f);
            Assert.Equal(3f, snake.transform.position.x, 1);

            // Runs frames until the snake leaves Alive, capped at 1800 frames so a stuck level
            // fails instead of hanging. Held at x 3, the snake must reach the last segment and
            // fall asleep rather than die.
            for (var i = 0; i < 1800 && snake.Lifecycle == SnakeLifecycle.Alive; i++)
            {
                EngineHost.RunFrame();
            }
            Assert.Equal(SnakeLifecycle.Sleeping, snake.Lifecycle);
            Assert.Equal(driver.Segments.Count - 1, driver.SegmentIndex);
            // Completing level 1 stores current_level 1, the zero-based index of the next level,
            // records it as the highest reached and clears the in-run flag.
            Assert.Equal(1, PlayerPrefs.GetInt("current_level"));
            Assert.Equal(1, PlayerPrefs.GetInt("highest_reached"));
            Assert.Equal(0, PlayerPrefs.GetInt("in_run"));
            Run(0.5f);
            Assert.True(SceneLoaded("EndLevel-UI"));
            Assert.Equal("Level 1 Complete", Text("LevelComplete"));
            // Next then loads the following level's scene.
            Tap("Next");
            Assert.True(SceneLoaded("Level-02"));
        }

        [Fact]
        public void EndlessRunGeneratesAheadScoresAndDropsPassedSegments()
        {
            Launch();
            Tap("Endless");
            Run(2f);
            // In endless mode the counter shows only the segments reached, with no "/total" part.
            Assert.Equal("1", Text("SegmentCount"));
            Steer(360f);
            Run(4f);
            var manager = LevelDriver.Instance.GetComponent<BatchManager>();
            var early = ScoreManager.Instance.RunScore;
            // Disabled and enabled again, the score display listens once.
            var display = Find("RunScore");
            display.SetActive(false);
            display.SetActive(true);
            // Reads the private event field by reflection. A single entry in its invocation list
            // shows that re-enabling the display did not subscribe a second handler.
            var handlers = (Delegate)typeof(ScoreManager).GetField("RunScoreUpdated", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ScoreManager.Instance);
            Assert.Single(handlers.GetInvocationList());

            Run(10f);
            var score = ScoreManager.Instance.RunScore;
            // The failure message carries both scores so a stalled score can be told apart from a
            // zero one.
            Assert.True(score > early && early > 0, early + " then " + score);
            Assert.Equal(score.ToString(), Text("Score"));
            Assert.True(BatchManager.SegmentsPassed >= 3);
            // At least six segments generated while at most four Segment objects remain shows that
            // passed segments are destroyed. Generation also stays more than 20 units ahead of the
            // snake.
            Assert.True(manager.TotalGeneratedSegments >= 6);
            Assert.True(manager.NextSegmentPosition > Snake.Instance.transform.position.y + 20f);
            // The start segment reference is cleared once that segment has been dropped.
            Assert.True(manager.StartSegment == null);
            Assert.True(Object.FindObjectsOfType<Segment>().Length <= 4);
        }

        [Fact]
        public void ObstaclesPushAndSpawnInitialisedCopiesAsTheSnakeNears()
        {
            Launch();
            Tap("Debug");
            // Typing 4 into the debug SegmentField, between the two Debug taps that open and close
            // the menu, gives an endless run whose last generated segment holds a DirectionalPush.
            Type("SegmentField", "4");
            Tap("Debug");
            Tap("Endless");
            Run(2f);
            var manager = LevelDriver.Instance.GetComponent<BatchManager>();
            var pusher = manager.Segments.Last().Target.GetComponentInChildren<DirectionalPush>();
            var x = pusher.transform.position.x;
            // No path movers exist at first. They appear only as the snake nears.
            Assert.Empty(Object.FindObjectsOfType<PathMovement>());
            Steer(360f);

            Run(6f);
            // Once reached, the pusher's body turns Dynamic and it has moved at least half a unit
            // to the left.
            Assert.Equal(RigidbodyType2D.Dynamic, pusher.GetComponent<Rigidbody2D>().bodyType);
            Assert.True(pusher.transform.position.x < x - 0.5f);
            var red = ColorMap.Instance.GetColor(ColorStateType.Red);
            var runners = Object.FindObjectsOfType<PathMovement>();
            Assert.NotEmpty(runners);
            // Spawned copies are initialised: coloured red through the ColorMap and put on the
            // Obstacle layer.
            Assert.All(runners, r => Assert.Equal(red, r.GetComponent<SpriteRenderer>().color));
            Assert.All(runners, r => Assert.Equal(LayerMask.NameToLayer("Obstacle"), r.gameObject.layer));
            var seen = 0;
            // Over six seconds, every timed rock found more than StopDistance below the head must
            // be destroyed by the next frame. Unity's overloaded == makes a destroyed object
            // compare equal to null.
            for (var i = 0; i < 12; i++)
            {
                Run(0.5f);
                var rocks = Object.FindObjectsOfType<TimedAutoDeactivate>();
                seen += rocks.Length;
                var fallen = rocks.Where(r => r.transform.position.y < Snake.Instance.Head.position.y - RigidbodySpawner.StopDistance).ToList();
                EngineHost.RunFrame();
                Assert.All(fallen, r => Assert.True(r == null));
            }
            // At least one rock must have been seen, so that the loop actually checked something.
            Assert.True(seen > 0);
        }

        [Fact]
        public void DebugMenuPausesSelectsClampedLevelSpeedAndInvulnerability()
        {
            Launch();
            Tap("Debug");
            // Opening the debug menu sets timeScale to 0, and closing it restores 1.
            Assert.Equal(0f, Time.timeScale);
            // The field takes 1-based level numbers clamped to the 40 levels: 99 shows as 40, 0
            // gives index 0, and 3 later loads Level-03.
            Type("LevelField", "99");
            Assert.Equal("40", Find("LevelField").GetComponent<InputField>().text);
            Type("LevelField", "0");
            Assert.Equal(0, LevelMap.Instance.LevelIndex);
            Type("LevelField", "3");
            // NormalField sets the normal vertical speed, 6 here in place of 5.
            Type("NormalField", "6");
            Tap("Invulnerable");
            Assert.Equal("ON", Text("Invulnerable"));
            Tap("Debug");
            Assert.Equal(1f, Time.timeScale);

            Tap("Levels");
            Run(3f);
            Assert.True(SceneLoaded("Level-03"));
            Assert.Equal(6f, Snake.Instance.VerticalSpeed);
            Assert.True(Snake.Instance.Invulnerable);
            // With invulnerability on, five more unsteered seconds still leave the snake alive.
            Run(5f);
            Assert.Equal(SnakeLifecycle.Alive, Snake.Instance.Lifecycle);
            var driver = LevelDriver.Instance;
            Assert.Equal(driver.Segments[driver.SegmentIndex].name, Text("SegmentName"));
            // In a finite level the counter's total is the template count.
            Assert.Equal((driver.SegmentIndex + 1) + "/" + driver.Templates.Count, Text("SegmentCount"));
        }

        [Fact]
        public void ReleaseBuildHidesTheDebugButtonAndDebugUi()
        {
            // Clearing the debug-build flag before launch hides the debug button and keeps
            // Debug-UI from loading with the level.
            EngineHost.DebugBuild = false;
            Launch();
            Assert.Null(EngineHost.FindActive("Debug"));
            Tap("Levels");
            Run(1f);
            Assert.True(SceneLoaded("Level-UI"));
            Assert.False(SceneLoaded("Debug-UI"));
        }

        /// <summary>
        /// Per the cases, a white solid kills a white snake, two different non-white colours kill,
        /// and any other pairing lets the snake pass. A passed solid turns its collider off.
        /// </summary>
        [Theory]
        [InlineData(ColorStateType.White, ColorStateType.White, true)]
        [InlineData(ColorStateType.White, ColorStateType.Red, false)]
        [InlineData(ColorStateType.Red, ColorStateType.White, false)]
        [InlineData(ColorStateType.Red, ColorStateType.Red, false)]
        [InlineData(ColorStateType.Red, ColorStateType.Green, true)]
        public void SolidKillsOrLetsPassByColour(ColorStateType solidColour, ColorStateType snakeColour, bool kills)
        {
            // ChangeState returns the snake, so its colour is set before the solid reacts.
            var snake = SpawnSnake().ChangeState(snakeColour);
            var solid = Parts.Solid("Block", null, solidColour, 0f, 0f, 1f, 1f);
            // The solid is initialised before it handles the snake.
            solid.Initialize();

            solid.HandleSnake(snake);

            Assert.Equal(kills ? SnakeLifecycle.Dead : SnakeLifecycle.Alive, snake.Lifecycle);
            Assert.Equal(kills, solid.Collider.enabled);
        }

        [Fact]
        public void ColourSwitchIgnoresOtherBodiesAndGivesTheSnakeItsColourAndSpeed()
        {
            var snake = SpawnSnake();
            var change = Parts.Switch("Switch", null, ColorStateType.Blue, SpeedType.Fast, 0f);
            change.Initialize();
            var block = Parts.Block("Block", null, 0f, 0f, 1f, 1f);

            // A plain block touches the switch first. The switch stays active and logs no error,
            // so only the snake triggers it.
            Touch(change, block.transform);
            Assert.True(change.gameObject.activeSelf);
            Assert.DoesNotContain("Error", Printed);
            Touch(change, snake);

            Assert.Equal(ColorStateType.Blue, snake.StateType);
            Assert.Equal(ColorMap.Instance.GetColor(ColorStateType.Blue), snake.Renderer.color);
            Assert.Equal(SpeedType.Fast, snake.Speed);
            // Fast gives a vertical speed of 7.5, one and a half times the normal 5. The used
            // switch deactivates itself.
            Assert.Equal(7.5f, snake.VerticalSpeed);
            Assert.False(change.gameObject.activeSelf);
        }

        [Fact]
        public void ReportersCountTheSnakeOnlyIntoScoreAndSegmentIndex()
        {
            Launch();
            Tap("Endless");
            Run(1f);
            var snake = Snake.Instance;
            var score = Object.FindObjectOfType<ScoreReporter>();
            var segment = Object.FindObjectsOfType<SegmentReporter>().Last();
            var index = LevelDriver.Instance.SegmentIndex;
            var passed = BatchManager.SegmentsPassed;

            // Reporters touching each other change nothing. Only the snake's contact scores one
            // point, hides the score reporter and raises both the segment index and the passed
            // count by one.
            Touch(score, segment);
            Touch(segment, score);
            Assert.Equal(0, ScoreManager.Instance.RunScore);
            Assert.Equal(index, LevelDriver.Instance.SegmentIndex);

            Touch(score, snake);
            Touch(segment, snake);
            Assert.Equal(1, ScoreManager.Instance.RunScore);
            Assert.Equal("1", Text("Score"));
            Assert.False(score.gameObject.activeSelf);
            Assert.Equal(index + 1, LevelDriver.Instance.SegmentIndex);
            Assert.Equal(passed + 1, BatchManager.SegmentsPassed);
            // The displayed segment name becomes the name of the segment the reporter belongs to.
            Assert.Equal(segment.GetComponentInParent<Segment>().name, Text("SegmentName"));
        }

        [Fact]
        public void SegmentSizeComesFromItsEndMarkerWhichIsRequired()
        {
            var segment = Parts.Obj("Bare").AddComponent<Segment>();
            // Without a child end marker, sizing fails with a NullReferenceException whose message
            // names the segment.
            var error = Assert.Throws<NullReferenceException>(() => segment.CalculateSegmentSize());
            Assert.Contains("Bare is missing an end marker", error.Message);

            // A child named SegmentEndMark at y 12 gives a size of 12. It is kept as EndMarker and
            // its renderer is switched off.
            var mark = Parts.Obj("SegmentEndMark", segment.transform, 0f, 12f).AddComponent<SpriteRenderer>();
            segment.CalculateSegmentSize();
            Assert.Equal(12f, segment.Size);
            Assert.Same(mark.gameObject, segment.EndMarker);
            Assert.False(mark.enabled);
        }
    }
}
