// Stand-in for the engine's scene loading (Unity, not here). There are no scene files: the host
// registers a builder for each scene name, and a load runs it at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        internal static string pendingScene;

        public static void Register(string name, Action build) => scenes[name] = build;

        /// <summary>Loads the scene at the end of the frame: scene objects go, DontDestroyOnLoad objects stay.</summary>
        public static void LoadScene(string sceneName) => pendingScene = sceneName;

        internal static void Build(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Engine.Error("no scene named " + name);
                return;
            }
            Engine.Print("scene: " + name);
            Engine.Build(build);
        }
    }
}
