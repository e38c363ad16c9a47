/*
 * Builds level scenes in code as a driver object whose children are segment templates.
 * StartAndMiddles lays out the start and middle segments, and finite levels add an end segment
 * with a finish band. The level number picks the colours and the segment target. Colour cycles
 * red, green, blue from level 1, the killing colour is the next in that cycle, and the target
 * count grows by one every ten levels. Besides its killer block, each middle segment shows one
 * family of moving, spawning or physics obstacles built in the level colour.
 */
using System.Collections.Generic;
using SnakeVsColors.Runtime.Components.CollisionComponents;
using SnakeVsColors.Runtime.Components.LevelComponents;
using SnakeVsColors.Runtime.Components.SystemComponents;
using SnakeVsColors.Runtime.Data;
using SnakeVsColors.Runtime.Enums;
using UnityEngine;

namespace Play
{
    // "Level-00" (endless) and "Level-01".."Level-40" (finite): a LevelDriver with its segment templates as children.
    // Every segment is 20 units tall. The start segment sits at -5, so the snake (spawned near 0) starts above its reporter.
    // After the start's switch band the snake wears the level's colour: blocks of that colour (and white ones) let it pass;
    // a block of the next colour sits across the middle of every middle segment, so a run that steers nowhere dies there,
    // and a snake kept at x = 3 or beyond (drag right by 360 px) meets only blocks that let it pass.
    public static class LevelScenes
    {
        public const int LevelCount = 40;
        private const float Size = 20f;
        /// <summary>
        /// Indexed modulo 3; the order fixes both a level's colour and its killer, which is the
        /// next entry.
        /// </summary>
        private static readonly ColorStateType[] Colours = { ColorStateType.Red, ColorStateType.Green, ColorStateType.Blue };

        public static string LevelName(int number)
        {
            // Two-digit padding: 7 gives "Level-07", 40 gives "Level-40".
            return "Level-" + number.ToString("00");
        }

        public static bool IsFinite(string name)
        {
            // Substring(6) drops "Level-"; the final equality rejects names that parse but differ
            // from the padded form, such as "Level-7" or "Level-+07".
            return name.StartsWith("Level-") && int.TryParse(name.Substring(6), out var number)
                && number >= 1 && number <= LevelCount && name == LevelName(number);
        }

        public static void BuildEndless()
        {
            // Endless uses target count 0 and the first colour pair: red, with green as killer.
            var driver = Driver(LevelType.Endless, 0);
            StartAndMiddles(driver, Colours[0], Colours[1]);
        }

        public static void BuildFinite(string name)
        {
            // Expects a name IsFinite accepted, the predicate this builder is registered behind in
            // GameHost.
            var number = int.Parse(name.Substring(6));
            // Level 1 is red, 2 green, 3 blue and 4 red again; the killer Colours[number % 3] is
            // the next one, so blue level 3 is killed by red.
            var colour = Colours[(number - 1) % 3];
            // Integer division gives 4 segments for levels 1-10, 5 for 11-20, up to 7 for 31-40.
            var driver = Driver(LevelType.Finite, 4 + (number - 1) / 10);
            StartAndMiddles(driver, colour, Colours[number % 3]);
            // Like every middle, the end template is built at local y = 0.
            var end = Segment("End-Segment", driver, 0f);
            // The finish band lies 8 units into the 20-unit segment.
            Parts.Band("Finish", end, 8f).AddComponent<LevelEnd>();
        }

        private static Transform Driver(LevelType type, int segments)
        {
            var driver = new GameObject("LevelDriver").AddComponent<LevelDriver>();
            driver.Type = type;
            // Initial targets before any switch: slow speed and white.
            driver.SpeedTarget = SpeedType.Slow;
            driver.ColorTarget = ColorStateType.White;
            driver.TargetSegmentCount = segments;
            return driver.transform;
        }

        private static Transform Segment(string name, Transform driver, float y)
        {
            var segment = Parts.Obj(name, driver, 0f, y).AddComponent<Segment>();
            segment.ExtraReviveOffset = 3f;
            // The end mark sits at local y = Size, the top of the 20-unit segment.
            Parts.Obj("SegmentEndMark", segment.transform, 0f, Size).AddComponent<SpriteRenderer>();
            return segment.transform;
        }

        // The start segment and the six middle ones; c is the level's colour, k the one that kills.
        private static void StartAndMiddles(Transform driver, ColorStateType c, ColorStateType k)
        {
            // At -5 the start segment spans world -5 to 15, so its switch at local 10 is met at y
            // = 5, above the spawn near 0.
            var s = Segment("Start-Segment", driver, -5f);
            Parts.Switch("Switch", s, c, SpeedType.Normal, 10f);
            // The bar (local 14) and the white bar (17) both come after the switch at 10, so the
            // snake meets them in its new colour.
            Parts.Solid("Bar", s, c, 0f, 14f, 3f, 1f);
            Parts.Solid("WhiteBar", s, ColorStateType.White, 0f, 17f, 2f, 1f);

            // Still blocks, a rotating cross and a blinking block.
            s = Middle(1, driver, k);
            Parts.Solid("Wall", s, c, -3.5f, 5f, 2f, 1f);
            // The cross is an empty rotating parent; its two level-colour arms turn with it.
            var cross = Parts.Obj("Cross", s, -3f, 16f).AddComponent<Rotator>();
            cross.Speed = 90f;
            cross.Direction = 1;
            cross.RandomValue = new Interval(-10f, 10f);
            Parts.Solid("ArmA", cross.transform, c, 0f, 0f, 3f, 0.4f);
            Parts.Solid("ArmB", cross.transform, c, 0f, 0f, 0.4f, 3f);
            // Spans x 2 to 4, shown and hidden for half a second each.
            var blink = Parts.Solid("Blinker", s, c, 3f, 8f, 2f, 1f).gameObject.AddComponent<Blink>();
            blink.TimeVisible = 0.5f;
            blink.TimeInvisible = 0.5f;

            // Blocks moving on lines.
            s = Middle(2, driver, k);
            var slide = Parts.Solid("Slider", s, c, -4f, 4f, 1.5f, 1f).gameObject.AddComponent<MoveOnLine>();
            slide.Type = MoveOnLine.MoveType.Single;
            slide.End = new Vector3(2.5f, 0f, 0f);
            slide.Speed = new RandomRange(2f, 0.5f);
            slide.Trigger = 8f;
            var shuttle = Parts.Solid("Shuttle", s, c, 3.5f, 14f, 1.5f, 1f).gameObject.AddComponent<MoveOnLine>();
            shuttle.Type = MoveOnLine.MoveType.Loop;
            shuttle.End = new Vector3(-2f, 0f, 0f);
            shuttle.Speed = new RandomRange(2f, 0.5f);
            shuttle.DelayAtTarget = 0.2f;
            shuttle.Trigger = 10f;
            var move = Parts.Solid("Mover", s, c, -4f, 17f, 1.5f, 1f).gameObject.AddComponent<LinearMove>();
            // Target and trigger are bare objects with no components, placed inside the segment.
            move.Target = Parts.Obj("MoverTarget", s, -2f, 18f).transform;
            move.Trigger = Parts.Obj("MoverTrigger", s, 0f, 6f).transform;
            move.Speed = 3f;
            var loop = Parts.Solid("Looper", s, c, 4f, 19f, 1.5f, 1f).gameObject.AddComponent<LinearMoveLoop>();
            loop.Target = Parts.Obj("LooperTarget", s, 2.5f, 19f).transform;
            loop.Trigger = Parts.Obj("LooperTrigger", s, 0f, 6f).transform;
            loop.Speed = 2f;
            loop.RandomRange = new Vector2(0.3f, 0.3f);

            // A drifting block, spawners and a block turning in circles.
            s = Middle(3, driver, k);
            var engine = Parts.Solid("Drifter", s, c, -4f, 6f, 1.5f, 1f).gameObject.AddComponent<Engine>();
            engine.VelocityX = new RandomRange(1f, 0.3f);
            engine.Trigger = 8f;
            var spawner = Parts.Obj("Spawner", s, -4.5f, 16f).AddComponent<Spawner>();
            // The template is a child of the spawner and starts inactive.
            spawner.Template = Template("Shard", spawner.transform, c);
            spawner.VelocityX = new RandomRange(2f, 0.5f);
            spawner.Angular = new RandomRange(45f, 15f);
            spawner.SpawnFrequency = new RandomRange(1f, 0.2f);
            spawner.RandomType = SpawnerRandomType.PerParticle;
            spawner.Trigger = 10f;
            var whirl = Parts.Obj("Whirl", s, 4f, 6f).AddComponent<RotatingSpawner>();
            whirl.Template = Template("Spark", whirl.transform, c);
            whirl.ForwardSpeed = new Interval(1f, 2f);
            whirl.RotationSpeed = new Interval(30f, 90f);
            whirl.SpawnFrequency = new Interval(1f, 1.5f);
            whirl.Trigger = 10f;
            var spin = Parts.Solid("Spinner", s, c, 3f, 15f, 2f, 0.5f).gameObject.AddComponent<RotatingMovement>();
            spin.AngularSpeedBase = 90f;
            spin.AngularSpeedRange = 20f;
            spin.ForwardSpeedBase = 1f;
            spin.ForwardSpeedRange = 0.2f;
            spin.Trigger = 8f;

            // Blocks on a path, falling rocks and a block pushed away.
            s = Middle(4, driver, k);
            var path = Parts.Obj("PathSpawner", s, -4f, 4f).AddComponent<PathSpawner>();
            path.Template = Template("Runner", path.transform, c);
            path.Speed = new RandomRange(2f, 0.5f);
            path.SpawnDelay = new RandomRange(1.5f, 0.3f);
            path.Trigger = 10f;
            // Three nodes zigzag in x (2, 0, 2) while y climbs (4, 8, 12).
            path.Nodes = new List<Vector3> { new Vector3(2f, 4f, 0f), new Vector3(0f, 8f, 0f), new Vector3(2f, 12f, 0f) };
            var drop = Parts.Obj("Dropper", s, -3f, 18f).AddComponent<RigidbodySpawner>();
            // The spawner is handed the rock template's Rigidbody2D rather than its GameObject.
            drop.Template = Template("Rock", drop.transform, c).AddComponent<Rigidbody2D>();
            drop.LinearVelocityX = new RandomRange(0.5f, 0.5f);
            drop.LinearVelocityY = new RandomRange(2f, 1f);
            drop.AngularVelocity = new RandomRange(0f, 90f);
            drop.SpawnDelay = new RandomRange(0.5f, 0.1f);
            drop.RandomType = SpawnerRandomType.PerParticle;
            drop.TriggerDistance = 12f;
            var push = Parts.Solid("Pusher", s, c, -3f, 8f, 1.5f, 1f).gameObject;
            push.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            var pusher = push.AddComponent<DirectionalPush>();
            pusher.Angle = 30f;
            pusher.Force = 5f;
            pusher.ForceRange = 1f;
            pusher.Trigger = 6f;
            pusher.AngularVelocity = 90f;
            pusher.AngularVelocityRange = 30f;

            // Groups of blocks that get bodies, and bodies woken when the snake nears.
            s = Middle(5, driver, k);
            var pile = Parts.Obj("Pile", s, -3f, 6f).AddComponent<AddRigidbodyToChildColliders>();
            Parts.Solid("PileA", pile.transform, c, -0.6f, 0f, 1f, 1f);
            Parts.Solid("PileB", pile.transform, c, 0.6f, 0f, 1f, 1f);
            pile.Mass = new RandomRange(1f, 0f);
            pile.Gravity = new RandomRange(0.5f, 0f);
            pile.VelocityX = new RandomRange(0f, 1f);
            pile.VelocityY = new RandomRange(2f, 0.5f);
            pile.Angular = new RandomRange(0f, 60f);
            pile.LinearDrag = new RandomRange(0.1f, 0f);
            pile.Trigger = 8f;
            var heap = Parts.Obj("Heap", s, 3.5f, 16f).AddComponent<AddRigidbodyToSolidChildren>();
            Parts.Solid("HeapA", heap.transform, c, -0.6f, 0f, 1f, 1f);
            Parts.Solid("HeapB", heap.transform, c, 0.6f, 0f, 1f, 1f);
            heap.Mass = new RandomRange(1f, 0f);
            heap.Gravity = new RandomRange(0.3f, 0f);
            heap.VelocityX = new RandomRange(0f, 0.5f);
            heap.VelocityY = new RandomRange(1f, 0.5f);
            heap.Angular = new RandomRange(0f, 45f);
            heap.Trigger = 8f;
            var stack = Parts.Obj("Stack", s, -3f, 16f).AddComponent<TriggerRigidbodySimulation>();
            stack.Trigger = 8f;
            foreach (var part in new[] { Parts.Solid("StackA", stack.transform, c, 0f, 0f, 1f, 1f), Parts.Solid("StackB", stack.transform, c, 0f, 1f, 1f, 1f) })
            {
                // Both stack blocks get bodies that start with simulation off, so physics leaves
                // them still.
                part.gameObject.AddComponent<Rigidbody2D>().simulated = false;
            }

            // A fast switch, and a white block on the way around.
            s = Middle(6, driver, k);
            // Same colour as the level, so only the speed target differs from the start switch,
            // fast instead of normal.
            Parts.Switch("FastSwitch", s, c, SpeedType.Fast, 4f);
            // Spans x 2.25 to 3.75, across the lane of a snake kept at x = 3.
            Parts.Solid("WhiteBlock", s, ColorStateType.White, 3f, 16f, 1.5f, 1f);
        }

        private static Transform Middle(int index, Transform driver, ColorStateType killer)
        {
            var segment = Segment("Segment-" + index, driver, 0f);
            // 3 wide at x = 0, so it covers -1.5 to 1.5 at local y 12 and misses a snake at x = 3.
            Parts.Solid("Killer", segment, killer, 0f, 12f, 3f, 1f).gameObject.AddComponent<BlockSnakeMovement>();
            return segment;
        }

        // An inactive block that spawners copy.
        private static GameObject Template(string name, Transform spawner, ColorStateType colour)
        {
            // A 0.8 x 0.8 block at the spawner's origin, in the given colour.
            var template = Parts.Solid(name, spawner, colour, 0f, 0f, 0.8f, 0.8f).gameObject;
            // Inactive, so the template itself neither shows nor collides.
            template.SetActive(false);
            return template;
        }
    }
}
