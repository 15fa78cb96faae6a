// Stand-in for UnityEngine.SceneManagement: scenes registered by the host, loaded by rebuilding their objects.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal readonly int _handle;

        internal Scene(int handle, string name, int buildIndex)
        {
            _handle = handle;
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }

        public int buildIndex { get; }

        public GameObject[] GetRootGameObjects()
        {
            int h = _handle;
            return Engine.Live().Where(go => go.transform.parent == null && go._scene._handle == h).ToArray();
        }
    }

    public static class SceneManager
    {
        internal static readonly List<KeyValuePair<string, Action>> Registered = new List<KeyValuePair<string, Action>>();
        internal static readonly Scene DontDestroy = new Scene(-1, "DontDestroyOnLoad", -1);
        internal static Scene Active = new Scene(1, "", -1);
        private static int _handles = 1;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => Active;

        public static void LoadScene(string sceneName) => LoadScene(Registered.FindIndex(s => s.Key == sceneName), sceneName);

        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, "#" + sceneBuildIndex);

        private static void LoadScene(int index, string label)
        {
            // Unity always finishes a LoadScene in a later frame. This stub loads at once when it
            // is called between frames, and during a frame it defers the load to the end of that
            // frame, after the end-of-frame coroutines.
            if (index < 0 || index >= Registered.Count)
                Debug.LogError("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings");
            else if (Engine.InFrame)
                Engine.PendingLoad = () => Load(index);
            else
                Load(index);
        }

        private static void Load(int index)
        {
            foreach (GameObject go in Engine.Live().Where(go => go.transform.parent == null && go._scene._handle != DontDestroy._handle))
                Engine.Destroy(go);
            Active = new Scene(++_handles, Registered[index].Key, index);
            using (Engine.HoldAwake())
                Registered[index].Value();
            try
            {
                sceneLoaded?.Invoke(Active, LoadSceneMode.Single);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Clear()
        {
            Registered.Clear();
            Active = new Scene(++_handles, "", -1);
            sceneLoaded = null;
        }
    }
}
