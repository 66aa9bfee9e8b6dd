// Stand-in for UnityEngine.SceneManagement: scenes are built by code the host registers by name.
using System;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static void Check(string sceneName)
        {
            // An unregistered name throws here; Unity only logs this error and loads nothing.
            if (!Engine.sceneBuilders.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
        }

        /// <summary>Switches at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Check(sceneName);
            Engine.pendingScene = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Check(sceneName);
            var op = new AsyncOperation { sceneName = sceneName };
            Engine.pendingAsync = op;
            return op;
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene.name };
    }
}
