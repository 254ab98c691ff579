// Stand-in for Unity's scene loading. The host registers a builder for each scene of the build;
// activating a scene destroys the old scene's objects, runs the builder and fires the scene events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
        private int index;
        public int buildIndex { get { return IsValid() ? index : -1; } internal set { index = value; } }
        public string path => name == null ? null : "Assets/Scenes/" + name + ".unity";
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        private static readonly List<(string name, Action build)> buildScenes = new List<(string, Action)>();
        private static Scene active;
        private static (AsyncOperation op, Scene scene) pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>Adds a scene to the build, in build index order, with the code that creates its objects.</summary>
        public static void AddToBuild(string name, Action build)
        {
            int i = buildScenes.FindIndex(s => s.name == name);
            if (i < 0) buildScenes.Add((name, build)); else buildScenes[i] = (name, build);
        }

        public static int sceneCount => active.IsValid() ? 1 : 0;
        public static Scene GetActiveScene() => active;
        public static Scene GetSceneAt(int index)
        {
            if (index != 0 || !active.IsValid()) throw new ArgumentException("Invalid scene index " + index);
            return active;
        }

        private static Scene Find(string name)
        {
            int i = buildScenes.FindIndex(s => s.name == name);
            if (i < 0) throw new ArgumentException("The build has no scene named " + name);
            return new Scene { name = name, buildIndex = i };
        }

        /// <summary>Loads at once, as the first scene of the player starts.</summary>
        public static void LoadScene(string name) => Activate(Find(name));

        public static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation();
            pending = (op, Find(name));
            return op;
        }

        /// <summary>Each frame the pending load climbs toward 0.9, then activates once allowed.</summary>
        internal static void ActivatePending()
        {
            var op = pending.op;
            if (op == null) return;
            if (op.progress < 0.9f) { op.progress = Mathf.Min(0.9f, op.progress + 0.3f); return; }
            if (!op.allowSceneActivation) return;
            var scene = pending.scene;
            pending = (null, default(Scene));
            Activate(scene);
            op.progress = 1f;
        }

        private static void Activate(Scene scene)
        {
            var old = active;
            Engine.UnloadScene();
            active = scene;
            buildScenes[scene.buildIndex].build();
            if (old.IsValid()) sceneUnloaded?.Invoke(old);
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
            activeSceneChanged?.Invoke(old, scene);
        }

        internal static void Clear()
        {
            active = default(Scene);
            pending = (null, default(Scene));
        }
    }
}
