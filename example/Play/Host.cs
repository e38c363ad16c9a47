/*
 * Describes the game to the engine host before anything loads. It sets an ordered build list of
 * scene names, a builder delegate for each scene, the player prefab, layer and tag names, and a
 * 1080 x 1920 screen. It also sets a development-build flag and network reachability. Program
 * calls Setup once, after resetting the host and before loading the first scene.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Play
{
    // What the Unity player and the project settings give the game: build list, scenes, prefab, layers, tags, device.
    public static class GameHost
    {
        public static void Setup()
        {
            // List order is build order, so "MainMenu" holds index 0.
            var scenes = new List<string> { "MainMenu", "MainMenuDebug", "Level-00" };
            // Appends "Level-01" through "Level-40" after the endless "Level-00".
            for (var i = 1; i <= LevelScenes.LevelCount; i++)
            {
                scenes.Add(LevelScenes.LevelName(i));
            }
            scenes.AddRange(new[] { "Level-UI", "Debug-UI", "EndLevel-UI" });
            EngineHost.SetBuildList(scenes.ToArray());

            EngineHost.RegisterScene("MainMenu", MainMenuScene.Build);
            EngineHost.RegisterScene("MainMenuDebug", MainMenuScene.BuildDebug);
            EngineHost.RegisterScene("Level-00", LevelScenes.BuildEndless);
            // The finite levels share one registration through a name predicate, and IsFinite
            // accepts only the exact names appended above.
            EngineHost.RegisterScenes(LevelScenes.IsFinite, LevelScenes.BuildFinite);
            EngineHost.RegisterScene("Level-UI", UiScenes.BuildLevelUi);
            EngineHost.RegisterScene("Debug-UI", UiScenes.BuildDebugUi);
            EngineHost.RegisterScene("EndLevel-UI", UiScenes.BuildEndLevelUi);
            EngineHost.RegisterPrefab("Players/DefaultPlayer", Player.Build);

            EngineHost.SetLayers("Obstacle");
            EngineHost.SetTags("PlayerCamera");
            EngineHost.ScreenWidth = 1080;
            EngineHost.ScreenHeight = 1920;
            EngineHost.DebugBuild = true;
            EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
