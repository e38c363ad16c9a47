/*
 * Builds library and game components on bare objects or in a launched game and drives them through
 * the headless engine with simulated presses, drags, back presses, reachability changes and timed
 * runs. It then checks the text, activity, positions and counts they produce. Each test inherits
 * GameTest's fresh start, so statics, prefs and engine state do not carry over from one test to
 * the next.
 */
using System;
using System.Reflection;
using HyperCasualCore.Runtime.Components.InputComponents;
using HyperCasualCore.Runtime.Components.SystemComponents;
using HyperCasualCore.Testing.Components;
using Play;
using SnakeVsColors.Runtime.Component.SnakeComponents;
using SnakeVsColors.Runtime.Components.CameraComponents;
using SnakeVsColors.Runtime.Components.InterfaceComponents;
using SnakeVsColors.Runtime.Components.SystemComponents;
using SnakeVsColors.Runtime.Enums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ComponentTests : GameTest
    {
        private static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

        /// <summary>
        /// In the engine stub, adding RectTransform swaps out the object's plain Transform but
        /// keeps its parent, children and local placement, so these markers parent like any other
        /// object.
        /// </summary>
        private static RectTransform Marker(string name, Transform parent) => Parts.Obj(name, parent).AddComponent<RectTransform>();

        [Fact]
        public void InputTestComponentsShowTouchStickAndConnectivity()
        {
            var area = Add<TouchArea>("Area");
            var touch = area.gameObject.AddComponent<OutputTouchAreaEvents>();
            touch.Display = Parts.Label("TouchText", null, "");
            touch.Area = area;
            var points = area.gameObject.AddComponent<DrawTouchPoints>();
            points.Area = area;
            var stick = Add<SpinStick>("Stick");
            stick.Center = Marker("Center", stick.transform);
            stick.Press = Marker("Press", stick.transform);
            var draw = stick.gameObject.AddComponent<DrawSpinstick>();
            draw.Stick = stick;
            draw.Line = stick.gameObject.AddComponent<LineRenderer>();
            var listener = Add<InternetConnectivityListener>("Listener");
            var net = listener.gameObject.AddComponent<OutputInternetConnectivity>();
            net.Display = Parts.Label("NetText", null, "");
            net.Listener = listener;
            EngineHost.RunFrame();
            Assert.Equal("Waiting For Touch", touch.Display.text);
            Assert.False(stick.Center.gameObject.activeSelf);
            // A release with no press before it still leaves exactly one node, and that node has
            // no link to a next one.
            EngineHost.PointerUp(area.gameObject, new Vector2(0f, 0f));
            var lone = Assert.Single(points.Nodes);
            Assert.Null(lone.Next);

            EngineHost.PointerDown(area.gameObject, new Vector2(540f, 960f));
            Assert.Equal(new Vector3(540f, 960f, 0f), Assert.Single(points.Nodes).Parent.position);
            EngineHost.Drag(area.gameObject, new Vector2(648f, 960f), new Vector2(108f, 0f));
            EngineHost.PointerDown(stick.gameObject, new Vector2(100f, 200f));
            EngineHost.Drag(stick.gameObject, new Vector2(300f, 200f), new Vector2(200f, 0f));
            EngineHost.RunFrame();
            Assert.Contains("Has Touch::True", touch.Display.text);
            // Uses == null rather than Assert.Null so that a destroyed Unity object also counts as
            // null; the node left by the earlier bare release is gone by this point.
            Assert.True(lone.Parent == null);
            Assert.Contains("Position:: 648, 960", touch.Display.text);
            // 0.1 is the 108-pixel drag divided by a 1080-pixel screen width, the width implied by
            // NormalizeToScreen in LibraryTests, which turns 540 into 0.5.
            Assert.Contains("Delta:: 0.1, 0", touch.Display.text);
            Assert.True(stick.Center.gameObject.activeSelf && stick.Press.gameObject.activeSelf);
            // The line's points live in a private field, read here once by reflection. The later
            // zero check on this same array holds only because the renderer writes its new points
            // into this array rather than swapping in a new one.
            var line = (Vector3[])typeof(LineRenderer).GetField("m_Positions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(draw.Line);
            Assert.Equal(new Vector3(100f, 200f, 0f), line[0]);
            Assert.Equal(new Vector3(300f, 200f, 0f), line[1]);

            EngineHost.PointerUp(area.gameObject, new Vector2(648f, 960f));
            Assert.Equal(new Vector3(648f, 960f, 0f), points.Nodes[1].Parent.position);
            // The first node's Next is the second node's parent, so the nodes are linked in press
            // order.
            Assert.Same(points.Nodes[1].Parent, points.Nodes[0].Next);
            EngineHost.PointerUp(stick.gameObject, new Vector2(0f, 0f));
            Run(2.1f);
            Assert.Equal("Waiting For Touch", touch.Display.text);
            Assert.False(stick.Press.gameObject.activeSelf);
            Assert.Equal(Vector3.zero, line[1]);
            Assert.Equal("Connected", net.Display.text);
            EngineHost.Reachability = NetworkReachability.NotReachable;
            Run(2f);
            Assert.Equal("Disconnected", net.Display.text);
            var checks = 0;
            listener.StartingCheck.Call((sender, args) => checks++);
            listener.Interval = 0.5f;
            // While the listener is disabled it starts no checks. Once it is enabled again, two
            // seconds at a 0.5-second Interval give 2 / 0.5 = 4 checks.
            listener.enabled = false;
            Run(2f);
            Assert.Equal(0, checks);
            listener.enabled = true;
            Run(2f);
            Assert.Equal(4, checks);
            // Printed is the stdout that GameTest captured, so any output containing "Error" fails
            // the test.
            Assert.DoesNotContain("Error", Printed);
        }

        [Fact]
        public void BlackScreenCoversTheLevelLoadCameraShakesAndFallenBodiesGo()
        {
            // Launch loads the first scene and runs one second. The black screen appears only
            // after Levels is tapped, and it is gone one second later.
            Launch();
            Assert.Null(EngineHost.FindActive("BlackScreen"));
            Tap("Levels");
            Assert.NotNull(EngineHost.FindActive("BlackScreen"));
            Run(1f);
            Assert.Null(EngineHost.FindActive("BlackScreen"));
            Assert.True(BlackScreenCamera.Instance != null);

            var camera = LevelDriver.Instance.SnakeCamera.transform;
            var still = camera.localPosition;
            // Steps longer than a frame still end the shake after its Duration.
            camera.GetComponent<CameraShake>().ShakeDelay = 0.1f;
            Assert.NotNull(camera.GetComponent<CameraShake>().TriggerShake());
            Run(0.1f);
            Assert.NotEqual(still, camera.localPosition);
            Run(0.8f);
            Assert.Equal(still, camera.localPosition);

            var y = Snake.Instance.Head.position.y;
            // Both bodies have gravity off, so neither moves on its own; they differ only in
            // height, 10 below and 3 above the snake's head. After 0.1 s only the lower one has
            // been destroyed, checked with Unity-style == null.
            var fallen = Parts.Obj("Fallen", null, -4f, y - 10f);
            var floating = Parts.Obj("Floating", null, -4f, y + 3f);
            foreach (var body in new[] { fallen, floating })
            {
                body.AddComponent<Rigidbody2D>().gravityScale = 0f;
                body.AddComponent<TimedAutoDeactivate>();
            }
            Run(0.1f);
            Assert.True(fallen == null);
            Assert.True(floating != null);
        }

        [Fact]
        public void EndlessDriverStartsTheSnakeFastAndBackGoesToTheMenu()
        {
            Add<TouchArea>("TouchArea");
            var snake = SpawnSnake();
            snake.transform.parent.GetComponentInChildren<PullSnake>().enabled = false;
            var change = Parts.Switch("Switch", null, ColorStateType.Red, SpeedType.Normal, 30f);
            Add<EndlessDriver>("Driver");

            // Half a second is enough for the driver's start-up to take effect: by then the snake
            // is Fast with vertical speed 7.5, the switch is on the Obstacle layer and multi-touch
            // is off.
            Run(0.5f);
            Assert.Equal(SpeedType.Fast, snake.Speed);
            Assert.Equal(7.5f, snake.VerticalSpeed);
            Assert.Equal(LayerMask.NameToLayer("Obstacle"), change.gameObject.layer);
            Assert.False(Input.multiTouchEnabled);

            Back();
            Assert.True(SceneLoaded("MainMenu"));
        }

        [Fact]
        public void UiHelpersCloseOnTouchFadeAndSqueeze()
        {
            Launch();
            MainMenu.Instance.noInternetHUD.SetActive(true);
            Tap("OK");
            Assert.Null(EngineHost.FindActive("NoInternet"));

            var toast = Marker("Toast", null).gameObject.AddComponent<Text>();
            var fade = toast.gameObject.AddComponent<TimedFade>();
            fade.StayTime = 1f;
            fade.FadeTime = 0.5f;
            // With StayTime 1 and FadeTime 0.5, alpha is still 1 at 0.9 s. At 1.3 s the text is
            // 0.3 s into the fade and partly faded, and at 1.6 s, past 1 + 0.5, alpha is 0.
            Run(0.9f);
            Assert.Equal(1f, toast.color.a);
            Run(0.4f);
            Assert.InRange(toast.color.a, 0.01f, 0.99f);
            Run(0.3f);
            Assert.Equal(0f, toast.color.a);

            var squeeze = Parts.Obj("Panel").AddComponent<SqueezeForIphoneX>();
            squeeze.transform.localScale = new Vector3(1f, 2f, 3f);
            squeeze.scaleValue = new Vector2(0.9f, 0.8f);
            // Squeeze multiplies x and y by scaleValue on every call, so two calls give 1 × 0.9 ×
            // 0.9 = 0.81 and 2 × 0.8 × 0.8 = 1.28, with z left at 3.
            squeeze.Squeeze();
            squeeze.Squeeze();
            Assert.Equal(0.81f, squeeze.transform.localScale.x, 4);
            Assert.Equal(1.28f, squeeze.transform.localScale.y, 4);
            Assert.Equal(3f, squeeze.transform.localScale.z);
        }

        [Fact]
        public void BackStackClosesTheLastPanelThenQuitsOrLoadsItsScene()
        {
            var stack = Add<BackRequestStack>("BackStack");
            // With SceneTarget -1, a back press that has no panel left to close requests quit.
            // Setting it to 0 afterwards makes that same press load MainMenu instead.
            stack.SceneTarget = -1;
            var closed = 0;
            var panels = new RegisterOnBackStack[2];
            for (var i = 0; i < 2; i++)
            {
                var panel = Parts.Obj("Panel" + i);
                // Adding the component while the object is inactive holds back its Awake and
                // OnEnable until SetActive(true). That way the OnClose listener is already
                // attached when the panel goes live, and both panels end up on the stack.
                panel.SetActive(false);
                panels[i] = panel.AddComponent<RegisterOnBackStack>();
                panels[i].OnClose.AddListener(() => closed++);
                panel.SetActive(true);
            }
            Assert.Throws<ArgumentException>(() => stack.Register(panels[0].gameObject));

            // Each back press closes only the last registered open panel and fires its OnClose;
            // the first panel stays open until the second press.
            Back();
            Assert.False(panels[1].gameObject.activeSelf);
            Assert.True(panels[0].gameObject.activeSelf);
            Assert.Equal(1, closed);
            Back();
            Assert.False(panels[0].gameObject.activeSelf);
            Assert.False(EngineHost.QuitRequested);
            Back();
            Assert.True(EngineHost.QuitRequested);

            stack.SceneTarget = 0;
            Back();
            Assert.True(SceneLoaded("MainMenu"));
        }
    }
}
