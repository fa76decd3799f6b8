// Stand-in for the Unity engine's scene management: the host registers scene builders by build index and
// name; a load switches scenes at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public class AsyncOperation { }

    public static class SceneManager
    {
        static readonly List<(Scene scene, Action build)> scenes = new List<(Scene, Action)>();
        internal static Scene active;

        public static void Register(int buildIndex, string name, Action build)
        {
            scenes.RemoveAll(s => s.scene.buildIndex == buildIndex || s.scene.name == name);
            scenes.Add((new Scene { name = name, buildIndex = buildIndex }, build));
        }

        internal static (Scene scene, Action build) Find(string nameOrIndex) =>
            scenes.FirstOrDefault(s => s.scene.name == nameOrIndex || s.scene.buildIndex.ToString() == nameOrIndex) is var s && s.build != null
                ? s : throw new ArgumentException("Scene '" + nameOrIndex + "' couldn't be loaded because it has not been added to the build settings.");

        public static Scene GetActiveScene() => active;
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex.ToString());

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // An unregistered scene throws here, while Unity logs this error and returns null; the
            // returned operation has no progress or done state.
            Find(sceneName);
            Engine.pendingScene = sceneName;
            return new AsyncOperation();
        }
    }
}
