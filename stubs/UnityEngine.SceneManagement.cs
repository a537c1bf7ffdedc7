// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): additive loads that complete at
// the start of the next frame through the host's builder for the name, and unloads that destroy a
// scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads queue for the engine's next frame; unlike Unity, Scene is a class, an unknown name
    /// gives null, and LoadScene ignores its mode, so Single unloads nothing.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public enum UnloadSceneOptions { None, UnloadAllEmbeddedSceneObjects }

    public class Scene
    {
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal bool unloading;

        internal Scene(string name) => this.name = name;

        public string name { get; }
        public bool isLoaded { get; internal set; }

        public GameObject[] GetRootGameObjects() => roots.ToArray();
    }

    public static class SceneManager
    {
        public static int sceneCount => Engine.scenes.Count;

        public static Scene GetSceneAt(int index) => Engine.scenes[index];

        public static Scene GetActiveScene() => Engine.active;

        public static Scene GetSceneByName(string name) => Engine.scenes.FirstOrDefault(scene => scene.name == name);

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.loads.Add(sceneName);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName, UnloadSceneOptions options = UnloadSceneOptions.None)
        {
            Scene scene = GetSceneByName(sceneName);
            scene.unloading = true;
            scene.roots.ForEach(root => Object.Destroy(root));
            return new AsyncOperation();
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (scene == null || !scene.isLoaded)
                throw new ArgumentException("Scene is not loaded");
            Engine.active = scene;
            return true;
        }
    }
}
