/*
 * Builds the two menu scenes. Build assembles a MainMenu component with a loading view and a menu
 * panel holding Play and Endless press targets and two score labels. It also adds a hidden
 * settings panel opened and closed by buttons, the rate-us popup, a hidden offline notice and a
 * separate black-screen camera. BuildDebug adds a Debug button that toggles a hidden tool panel.
 * The panel holds level, segment and speed fields, each wired to its editor's update method, plus
 * an invulnerability button.
 */
using System.Collections.Generic;
using SnakeVsColors.Runtime.Components.CameraComponents;
using SnakeVsColors.Runtime.Components.InterfaceComponents;
using UnityEngine;

namespace Play
{
    // Scene 0 "MainMenu" and the additive "MainMenuDebug".
    public static class MainMenuScene
    {
        public static void Build()
        {
            var menu = new GameObject("MainMenu").AddComponent<MainMenu>();
            var root = menu.transform;
            menu.loadingView = Parts.Label("Loading", root, "Loading...").gameObject;

            var panel = Parts.Obj("Menu", root);
            // mainMenuUI is a list, and only this one panel goes in it.
            menu.mainMenuUI = new List<GameObject> { panel };
            menu.StartLevels = Parts.Pressable("Levels", panel.transform, "Play");
            // StartLevels shares its object with the Pressable's PointerDownEvent; StartEndless
            // below does the same.
            menu.StartLevels.gameObject.AddComponent<StartLevels>();
            menu.StartEndless = Parts.Pressable("Endless", panel.transform, "Endless");
            menu.StartEndless.gameObject.AddComponent<StartEndless>();
            menu.HighscoreDisplay = Parts.Label("Highscore", panel.transform, "0");
            menu.RunScoreDisplay = Parts.Label("LastScore", panel.transform, "0");

            var settings = Parts.Label("SettingsMenu", root, "Settings").gameObject;
            // Both lambdas capture the same settings object, so Close hides exactly what the
            // Settings button shows.
            Parts.Clickable("Close", settings.transform, "Close", () => settings.SetActive(false));
            settings.SetActive(false);
            menu.settingsMenu = settings;
            Parts.Clickable("Settings", panel.transform, "Settings", () => settings.SetActive(true));

            menu.rateusHud = UiScenes.RateUsPopup(root).gameObject;

            var offline = Parts.Label("NoInternet", root, "No internet connection").gameObject;
            // CloseOnTouchDown's Target is the offline notice, so touching OK hides the whole
            // notice.
            Parts.Label("OK", offline.transform, "OK").gameObject.AddComponent<CloseOnTouchDown>().Target = offline;
            offline.SetActive(false);
            menu.noInternetHUD = offline;

            var black = new GameObject("BlackScreen");
            black.AddComponent<Camera>();
            black.AddComponent<BlackScreenCamera>();
        }

        // Debug tools, behind a "Debug" button shown in development builds.
        public static void BuildDebug()
        {
            var tools = Parts.Obj("DebugMenu");
            // The button has no parent, so it stays visible while the tools object it toggles is
            // hidden.
            Parts.Clickable("Debug", null, "Debug", () => tools.SetActive(!tools.activeSelf)).gameObject.AddComponent<ShowOnDebug>();

            var level = Parts.Obj("LevelField", tools.transform).AddComponent<LevelSelectionField>();
            // The field goes on the selector's own object and passes the finished text to
            // UpdateLevel.
            level.Field = Parts.Field(level.gameObject, level.UpdateLevel);
            var segment = Parts.Obj("SegmentField", tools.transform).AddComponent<SegmentSelectionField>();
            segment.Field = Parts.Field(segment.gameObject, segment.UpdateSegment);

            var speeds = Parts.Obj("Speeds", tools.transform).AddComponent<SnakeSpeedEditor>();
            speeds.SlowInput = Parts.Field(Parts.Obj("SlowField", speeds.transform), speeds.UpdateSlow);
            speeds.NormalInput = Parts.Field(Parts.Obj("NormalField", speeds.transform), speeds.UpdateNormal);
            speeds.FastInput = Parts.Field(Parts.Obj("FastField", speeds.transform), speeds.UpdateFast);

            // Empty text: the label only hosts the button and the editor.
            var toggle = Parts.Label("Invulnerable", tools.transform, "").gameObject;
            var physics = toggle.AddComponent<SnakePhysicsEditor>();
            physics.InvulnerableButton = toggle.AddComponent<UnityEngine.UI.Button>();
            physics.InvulnerableButton.onClick.AddListener(physics.ToggleInvulnerable);
            // Hidden only after every child is built, so the panel starts closed.
            tools.SetActive(false);
        }
    }
}
