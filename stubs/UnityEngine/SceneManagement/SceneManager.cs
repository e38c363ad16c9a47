// Stand-in for the Unity engine (headless, for running the game's scripts here): SceneManager, Scene and LoadSceneMode (scenes are built by the host's registered builders).
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal SceneData data;

        public string name => data?.name;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount => EngineCore.scenes.Count;

        public static Scene GetSceneAt(int index) => new Scene { data = EngineCore.scenes[index] };

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => EngineCore.QueueLoad(sceneName, mode);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var list = EngineHost.buildList;
            if (sceneBuildIndex < 0 || sceneBuildIndex >= list.Count)
            {
                Debug.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex);
                return;
            }
            EngineCore.QueueLoad(list[sceneBuildIndex], mode);
        }

        internal static void Raise(SceneData scene, LoadSceneMode mode) => sceneLoaded?.Invoke(new Scene { data = scene }, mode);

        internal static void Clear() => sceneLoaded = null;
    }
}
