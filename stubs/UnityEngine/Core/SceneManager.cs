// Stand-in for the Unity engine (UnityEngine): SceneManagement.SceneManager, scenes built in code, registered by name and loaded at the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => name != null;
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
        static string s_Pending;
        static Scene s_Active = new Scene { buildIndex = -1 };

        // Gives a scene, built in code, a name that LoadScene can use.
        public static void RegisterScene(string name, Action build)
        {
            int i = s_Scenes.FindIndex(s => s.name == name);
            if (i >= 0) s_Scenes[i] = (name, build); else s_Scenes.Add((name, build));
        }

        public static Scene GetActiveScene() => s_Active;
        public static int sceneCount => s_Active.isLoaded ? 1 : 0;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (s_Scenes.FindIndex(s => s.name == sceneName) < 0)
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            s_Pending = sceneName;
        }
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < s_Scenes.Count) LoadScene(s_Scenes[sceneBuildIndex].name);
            else Debug.LogError($"Scene with build index {sceneBuildIndex} couldn't be loaded.");
        }

        internal static void ResetPending() { s_Pending = null; s_Active = new Scene { buildIndex = -1 }; }

        // At the start of a frame: destroy the scene's root objects (DontDestroyOnLoad ones stay), then build the new scene.
        internal static void RunPending()
        {
            if (s_Pending == null) return;
            string name = s_Pending;
            s_Pending = null;
            int i = s_Scenes.FindIndex(s => s.name == name);
            EngineLoop.DestroySceneObjects(false);
            s_Active = new Scene { name = name, buildIndex = i };
            Time.LevelLoaded();
            EngineLoop.Build(s_Scenes[i].build);
        }
    }
}
