/*
 * Exercises the shared library's helpers one at a time in the headless engine: list sorting and
 * random picks, rect and transform setters, layer and event helpers, the quad mesh, screen
 * normalising, velocity steps, date storage in player prefs and touch-area event subscription.
 * Each assert pins a small worked value, so the expected numbers are the behaviour being fixed.
 */
using System;
using System.Collections.Generic;
using HyperCasualCore.Runtime.Components.InputComponents;
using HyperCasualCore.Runtime.Components.TransformComponents;
using HyperCasualCore.Runtime.EventData;
using HyperCasualCore.Runtime.Extensions.ComponentExtensions;
using HyperCasualCore.Runtime.Extensions.EntityExtensions;
using HyperCasualCore.Runtime.Extensions.ListExtensions;
using HyperCasualCore.Runtime.Extensions.ObjectExtensions;
using HyperCasualCore.Runtime.Extensions.RectExtensions;
using HyperCasualCore.Runtime.Extensions.TransformExtensions;
using HyperCasualCore.Runtime.Extensions.Vector2Extensions;
using HyperCasualCore.Runtime.Systems;
using HyperCasualCore.Runtime.Utilities.EntityUtilities;
using HyperCasualCore.Runtime.Utilities.PsdkSupport;
using HyperCasualCore.Runtime.Utilities.QuadMeshUtilities;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LibraryTests : GameTest
    {
        [Fact]
        public void LibraryHelpersShapeListsRectsTransformsMeshesAndMotion()
        {
            var list = new List<int> { 3, 1, 2 };
            Assert.Equal(new[] { 1, 2, 3 }, list.GetSortedClone());
            Assert.Equal(new[] { 1, 2, 3 }, list.GetRandomClone().GetSortedClone());
            // Neither clone changes the source list, and the random clone holds the same items,
            // only reordered.
            Assert.Equal(new[] { 3, 1, 2 }, list);
            var rect = new Rect { width = 10f, height = 10f }.AddSize(new Vector2(2f, 3f)).SetX(1f);
            // AddSize grows 10 × 10 to 12 × 13, then SetX moves x to 1 and keeps that size.
            Assert.Equal((1f, 12f, 13f), (rect.x, rect.width, rect.height));

            var parent = GenerateEntity.Perform("Parent");
            parent.transform.position = new Vector3(5f, 0f, 0f);
            var child = GenerateTransform.Perform("Child").SetParent(parent.transform);
            child.SetGlobalPositionX(2f).AddGlobalPositionY(1f);
            // The child's world x is set to 2 under a parent at x 5, so its local x is 2 - 5 = -3.
            // The added world y of 1 lands as local y 1 because the parent sits at y 0 with no
            // rotation and unit scale.
            Assert.Equal(new Vector3(-3f, 1f, 0f), child.localPosition);
            parent.SetLayerRecursive("Obstacle");
            Assert.Equal(LayerMask.NameToLayer("Obstacle"), child.gameObject.layer);

            object sender = null;
            this.Raise((from, args) => sender = from);
            Assert.Same(this, sender);
            var mesh = GenerateQuadMesh.AntiClockwise.XY();
            Assert.Equal(new[] { 0, 3, 2, 0, 2, 1 }, mesh.triangles);
            Assert.Equal(new Vector3(0.5f, 0.5f, 0f), mesh.vertices[2]);
            // 540 × 480 pixels becomes 0.5 × 0.25, which fits a 1080 by 1920 screen.
            Assert.Equal(new Vector2(0.5f, 0.25f), new Vector2(540f, 480f).NormalizeToScreen());

            var velocity = new GameObject("Mover").AddComponent<Velocity>();
            velocity.Current = new Vector3(6f, 0f, 0f);
            EngineHost.RunFrame();
            new ApplyVelocity().Perform();
            Assert.Equal(0.05f, velocity.transform.position.x, 4);
            EngineHost.RunFrame();
            new ApplyVelocity().Perform();
            // The first step moves 0.05, which is 6 × 1/120, and the second moves another 0.1,
            // which is 6 × 1/60; so one frame plus one Perform gives one step each time.
            Assert.Equal(0.15f, velocity.transform.position.x, 4);
        }

        [Fact]
        public void DateTimeRoundTripsToTheSecondAcrossARestart()
        {
            TTPlayerPrefs.SetDateTime("When", new DateTime(2024, 3, 9, 9, 5, 7, 250));
            EngineHost.Reset();
            // After the simulated restart the stored string holds year, month, day, hour, minute
            // and second, without leading zeros or milliseconds. The value read back therefore
            // loses the 250 ms.
            Assert.Equal("2024_3_9_9_5_7", PlayerPrefs.GetString("When"));
            Assert.Equal(new DateTime(2024, 3, 9, 9, 5, 7), TTPlayerPrefs.GetDateTime("When", DateTime.MinValue));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("2024_3_9")]
        [InlineData("2024_13_9_9_5_7")]
        [InlineData("2024_x_9_9_5_7")]
        public void DateTimeFallsBackOnMissingOrBadStrings(string stored)
        {
            // A null case leaves the key unwritten. The other strings are too short, carry month
            // 13, or have a part that is not a number, and each case returns the given fallback.
            if (stored != null)
            {
                TTPlayerPrefs.SetString("When", stored);
            }
            var fallback = new DateTime(2000, 1, 1);
            Assert.Equal(fallback, TTPlayerPrefs.GetDateTime("When", fallback));
        }

        [Fact]
        public void RandomHelpersOnEmptyListsGiveEmptyListsOrThrow()
        {
            var empty = new List<string>();
            Assert.Empty(empty.GetRandomClone());
            Assert.Empty(empty.GetRandomIndexList());
            // On an empty list the random picks and the pops throw ArgumentOutOfRangeException,
            // while GetRandomClone and GetRandomIndexList give empty lists and InsertRandom yields
            // just the one new item.
            Assert.Throws<ArgumentOutOfRangeException>(() => empty.GetRandom());
            Assert.Throws<ArgumentOutOfRangeException>(() => empty.PopRandom());
            Assert.Throws<ArgumentOutOfRangeException>(() => empty.PopFirst());
            Assert.Throws<ArgumentOutOfRangeException>(() => empty.PopLast());
            Assert.Equal(new[] { "only" }, empty.InsertRandom("only"));
        }

        [Fact]
        public void TouchAreaEventCallsOnceHandlersOnceAndNeverRemovedOnes()
        {
            var area = new GameObject("TouchArea").AddComponent<TouchArea>();
            int every = 0, once = 0, removed = 0;
            EventHandler<TouchPointerArgs> remove = (sender, args) => removed++;
            EventHandler<TouchPointerArgs> removeOnce = (sender, args) => removed++;
            area.Events.UnityDragging.Call((sender, args) => every++);
            area.Events.UnityDragging.CallOnce((sender, args) => once++);
            area.Events.UnityDragging.Call(remove);
            area.Events.UnityDragging.CallOnce(removeOnce);
            area.Events.UnityDragging.Remove(remove);
            area.Events.UnityDragging.Remove(removeOnce);
            EngineHost.Drag(area.gameObject, Vector2.one, Vector2.one);
            EngineHost.Drag(area.gameObject, Vector2.one, Vector2.one);
            // Across two drags the plain handler runs twice, the once handler runs only on the
            // first drag, and the two removed handlers never run, whichever way they were added.
            Assert.Equal((2, 1, 0), (every, once, removed));
        }
    }
}
