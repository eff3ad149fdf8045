// Stand-in for UnityEngine.SceneManagement (Unity engine core): SceneManager, Scene, LoadSceneMode.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>Whether a load replaces the loaded scenes or adds to them.</summary>
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    /// <summary>A handle to a loaded (or once loaded) scene.</summary>
    public struct Scene : IEquatable<Scene>
    {
        private readonly int handleValue;

        internal Scene(int handle)
        {
            handleValue = handle;
        }

        public int handle
        {
            get { return handleValue; }
        }

        private SceneManager.SceneData Data
        {
            get { return SceneManager.DataOf(handleValue); }
        }

        public string name
        {
            get { return Data == null ? null : Data.Name; }
        }

        public int buildIndex
        {
            get { return Data == null ? -1 : Data.BuildIndex; }
        }

        public bool isLoaded
        {
            get { return Data != null && Data.Loaded; }
        }

        public bool Equals(Scene other)
        {
            return handleValue == other.handleValue;
        }

        public override bool Equals(object other)
        {
            return other is Scene && Equals((Scene)other);
        }

        public override int GetHashCode()
        {
            return handleValue;
        }

        public static bool operator ==(Scene lhs, Scene rhs)
        {
            return lhs.handleValue == rhs.handleValue;
        }

        public static bool operator !=(Scene lhs, Scene rhs)
        {
            return lhs.handleValue != rhs.handleValue;
        }
    }

    /// <summary>
    /// Loads and unloads scenes. There are no scene files: a host registers what each scene holds
    /// (EngineLoop.RegisterScene); a load completes over the next frames and runs that builder.
    /// </summary>
    public static class SceneManager
    {
        internal sealed class SceneData
        {
            internal int Handle;
            internal string Name;
            internal int BuildIndex;
            internal bool Loaded;
        }

        private sealed class Pending
        {
            internal AsyncOperation Operation;
            internal SceneData Scene;
            internal bool Unload;
            internal LoadSceneMode Mode;
            internal int Steps;
        }

        internal const int DontDestroyHandle = -1;
        private static readonly List<string> buildScenes = new List<string>();
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly Dictionary<int, SceneData> scenes = NewSceneTable();
        private static readonly List<SceneData> loaded = new List<SceneData>();
        private static readonly List<Pending> pending = new List<Pending>();
        private static int nextHandle = 1;
        private static SceneData active;
        private static SceneData building;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        #region Queries

        public static Scene GetActiveScene()
        {
            return new Scene(Active().Handle);
        }

        public static bool SetActiveScene(Scene scene)
        {
            SceneData data = DataOf(scene.handle);
            if (data == null || !data.Loaded)
            {
                return false;
            }
            active = data;
            return true;
        }

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= loaded.Count)
            {
                throw new ArgumentException("Invalid scene index " + index);
            }
            return new Scene(loaded[index].Handle);
        }

        /// <summary>A loaded (or loading) scene of that name, or an invalid Scene.</summary>
        public static Scene GetSceneByName(string name)
        {
            // Only an exact match on the registered name is found here, unlike Unity, which also
            // accepts a scene's path from the build settings.
            foreach (SceneData d in loaded)
            {
                if (d.Name == name)
                {
                    return new Scene(d.Handle);
                }
            }
            foreach (Pending p in pending)
            {
                if (!p.Unload && p.Scene.Name == name)
                {
                    return new Scene(p.Scene.Handle);
                }
            }
            return new Scene(0);
        }

        #endregion

        #region Load and unload

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        /// <summary>Loads at the end of this frame.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Queue(sceneName, mode, 1);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        /// <summary>Loads over the next frames: progress 0.9 after one, activation (when allowed) after the next.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Queue(sceneName, mode, 2);
        }

        /// <summary>Loads the scene at that build index (registration order) in Single mode.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildScenes.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return LoadSceneAsync(buildScenes[sceneBuildIndex], LoadSceneMode.Single);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        /// <summary>Unloads over the next frame: destroys the scene's objects. Null when it is not loaded or the last one.</summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            SceneData data = DataOf(scene.handle);
            if (data == null || !data.Loaded || loaded.Count <= 1)
            {
                Debug.LogError("Unloading the scene failed: the scene is not loaded, or it is the last loaded scene.");
                return null;
            }
            Pending p = new Pending { Operation = new AsyncOperation(), Scene = data, Unload = true, Steps = 1 };
            pending.Add(p);
            return p.Operation;
        }

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(string sceneName)
        {
            return UnloadScene(GetSceneByName(sceneName));
        }

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(Scene scene)
        {
            SceneData data = DataOf(scene.handle);
            if (data == null || !data.Loaded || loaded.Count <= 1)
            {
                return false;
            }
            Unload(data);
            return true;
        }

        private static AsyncOperation Queue(string sceneName, LoadSceneMode mode, int steps)
        {
            int index = buildScenes.IndexOf(sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            SceneData data = new SceneData { Handle = nextHandle++, Name = sceneName, BuildIndex = index };
            scenes[data.Handle] = data;
            Pending p = new Pending { Operation = new AsyncOperation(), Scene = data, Mode = mode, Steps = steps };
            pending.Add(p);
            return p.Operation;
        }

        #endregion

        #region Engine side

        private static Dictionary<int, SceneData> NewSceneTable()
        {
            Dictionary<int, SceneData> table = new Dictionary<int, SceneData>();
            table[DontDestroyHandle] = new SceneData { Handle = DontDestroyHandle, Name = "DontDestroyOnLoad", BuildIndex = -1, Loaded = true };
            return table;
        }

        internal static SceneData DataOf(int handle)
        {
            SceneData d;
            return scenes.TryGetValue(handle, out d) ? d : null;
        }

        /// <summary>The scene a new root object goes to: the one being built, else the active one.</summary>
        internal static int CreationHandle()
        {
            return building != null ? building.Handle : Active().Handle;
        }

        /// <summary>The active scene; an untitled one is made when nothing has been loaded yet.</summary>
        private static SceneData Active()
        {
            if (active == null)
            {
                active = new SceneData { Handle = nextHandle++, Name = "", BuildIndex = -1, Loaded = true };
                scenes[active.Handle] = active;
                loaded.Add(active);
            }
            return active;
        }

        internal static void Register(string name, Action build)
        {
            if (!buildScenes.Contains(name))
            {
                buildScenes.Add(name);
            }
            builders[name] = build;
        }

        /// <summary>Advances the pending loads and unloads by one frame (called at the end of each frame).</summary>
        internal static void Progress()
        {
            foreach (Pending p in pending.ToArray())
            {
                p.Steps--;
                if (p.Steps > 0)
                {
                    p.Operation.progress = 0.9f;
                    continue;
                }
                if (!p.Unload && !p.Operation.allowSceneActivation)
                {
                    p.Operation.progress = 0.9f;
                    p.Steps = 1;
                    continue;
                }
                pending.Remove(p);
                if (p.Unload)
                {
                    if (p.Scene.Loaded)
                    {
                        Unload(p.Scene);
                    }
                }
                else
                {
                    Activate(p.Scene, p.Mode);
                }
                p.Operation.Complete();
            }
        }

        private static void Activate(SceneData data, LoadSceneMode mode)
        {
            SceneData[] old = loaded.ToArray();
            data.Loaded = true;
            loaded.Add(data);
            if (mode == LoadSceneMode.Single)
            {
                active = data;
                foreach (SceneData s in old)
                {
                    Unload(s);
                }
            }
            Action build;
            if (builders.TryGetValue(data.Name, out build) && build != null)
            {
                SceneData previous = building;
                building = data;
                try
                {
                    build();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    building = previous;
                }
            }
            if (sceneLoaded != null)
            {
                sceneLoaded(new Scene(data.Handle), mode);
            }
        }

        private static void Unload(SceneData data)
        {
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                if (!go.destroyed && !go.isPrefab && (object)go.transform.parent == null && go.sceneHandle == data.Handle)
                {
                    EngineLoop.DestroyNow(go);
                }
            }
            data.Loaded = false;
            loaded.Remove(data);
            if (active == data)
            {
                active = loaded.Count > 0 ? loaded[0] : null;
            }
        }

        internal static void ResetAll()
        {
            buildScenes.Clear();
            builders.Clear();
            scenes.Clear();
            foreach (KeyValuePair<int, SceneData> pair in NewSceneTable())
            {
                scenes[pair.Key] = pair.Value;
            }
            loaded.Clear();
            pending.Clear();
            active = null;
            building = null;
            sceneLoaded = null;
        }

        #endregion
    }
}
