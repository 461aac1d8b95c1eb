// Stand-in for the Unity engine (UnityEngine): SceneManagement.SceneManager, scenes built in code, registered by name and loaded at the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
        static string s_Pending;
        static Scene s_Active = new Scene();

        // Gives a scene, built in code, a name that LoadScene can use.
        public static void RegisterScene(string name, Action build)
        {
            int i = s_Scenes.FindIndex(s => s.name == name);
            if (i >= 0) s_Scenes[i] = (name, build); else s_Scenes.Add((name, build));
        }

        public static Scene GetActiveScene() => s_Active;

        public static void LoadScene(string sceneName)
        {
            if (s_Scenes.FindIndex(s => s.name == sceneName) < 0)
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            s_Pending = sceneName;
        }

        internal static void ResetPending() { s_Pending = null; s_Active = new Scene(); }

        // At the start of a frame: destroy the scene's root objects (DontDestroyOnLoad ones stay), then build the new scene.
        internal static void RunPending()
        {
            if (s_Pending == null) return;
            string name = s_Pending;
            s_Pending = null;
            int i = s_Scenes.FindIndex(s => s.name == name);
            EngineLoop.DestroySceneObjects(false);
            s_Active = new Scene { name = name };
            EngineLoop.Build(s_Scenes[i].build);
        }
    }
}
