// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: scenes are made by builders the host registers.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Builds the scene at the start of the next frame; isDone turns true then. Null for an unknown scene.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Scenes.LoadLater(sceneName);
        }

        /// <summary>Destroys the scene's objects at the end of this frame.</summary>
        public static void UnloadSceneAsync(string sceneName)
        {
            Scenes.Unload(sceneName);
        }
    }
}

namespace StandIn
{
    internal static class Scenes
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<string> loaded = new List<string>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
        private static string building;

        /// <summary>The scene new root objects join: the one being built, else the last loaded.</summary>
        internal static string Current => building ?? (loaded.Count > 0 ? loaded[loaded.Count - 1] : null);

        internal static void Register(string name, Action build)
        {
            builders[name] = build;
        }

        internal static bool Exists(string name)
        {
            return name != null && builders.ContainsKey(name);
        }

        /// <summary>Runs the builder; Awake/OnEnable of what it made run after it returns, in creation order.</summary>
        internal static void Load(string name)
        {
            Action build = builders[name];
            string outer = building;
            Lifecycle.BeginDefer();
            try
            {
                building = name;
                build();
            }
            finally
            {
                building = outer;
                loaded.Remove(name);
                loaded.Add(name);
                Lifecycle.EndDefer();
            }
        }

        internal static AsyncOperation LoadLater(string name)
        {
            if (!Exists(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        internal static void RunPendingLoads()
        {
            List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>(pendingLoads);
            pendingLoads.Clear();
            foreach (KeyValuePair<string, AsyncOperation> load in loads)
            {
                Load(load.Key);
                load.Value.isDone = true;
            }
        }

        internal static void Unload(string name)
        {
            if (!loaded.Remove(name))
            {
                Debug.LogError("Scene to unload is invalid: " + name);
                return;
            }
            foreach (GameObject go in Lifecycle.objects)
            {
                if (go._transform._parent == null && go.sceneName == name)
                {
                    Object.Destroy(go);
                }
            }
        }

        internal static void Clear()
        {
            builders.Clear();
            loaded.Clear();
            pendingLoads.Clear();
            building = null;
        }
    }
}
