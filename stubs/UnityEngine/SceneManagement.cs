// Stand-in for Unity's SceneManager: scenes are built by code that the host registers under their names.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        private static AsyncOperation _loading;
        private static string _loadingName;
        private static int _loadingFrames;

        /// <summary>Host API: the code that builds the scene of that name.</summary>
        public static void RegisterScene(string name, Action build)
        {
            _builders[name] = build;
        }

        /// <summary>Destroys every scene object not kept by DontDestroyOnLoad and builds the scene, at once.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Known(sceneName))
            {
                Load(sceneName);
            }
        }

        /// <summary>Progress rises 0.1 a frame to 0.9; the scene switches at the end of the first frame after that
        /// in which allowSceneActivation is set.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Known(sceneName))
            {
                return null;
            }
            _loadingName = sceneName;
            _loadingFrames = 0;
            return _loading = new AsyncOperation();
        }

        internal static void Tick()
        {
            if (_loading == null)
            {
                return;
            }
            _loading.progress = Math.Min(++_loadingFrames, 9) / 10f;
            if (_loadingFrames >= 9 && _loading.allowSceneActivation)
            {
                AsyncOperation done = _loading;
                _loading = null;
                Load(_loadingName);
                done.progress = 1f;
                done.isDone = true;
            }
        }

        internal static void Reset()
        {
            _loading = null;
        }

        private static bool Known(string sceneName)
        {
            if (_builders.ContainsKey(sceneName))
            {
                return true;
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
            return false;
        }

        private static void Load(string sceneName)
        {
            foreach (GameObject go in Engine._objects.ToArray())
            {
                if (go.Parent == null && !go._dontDestroy && !go._asset)
                {
                    Engine.DestroyNow(go);
                }
            }
            _builders[sceneName]();
        }
    }
}
