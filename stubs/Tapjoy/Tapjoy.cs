// Stand-in for the Tapjoy SDK's Unity binding: records and prints the scene events and the
// accessors that the game's TapjoyUnityInit hands it.
using System;
using System.Collections.Generic;

namespace TapjoyUnity
{
    public abstract class TapjoyRuntimeCallbacks
    {
        public abstract string GetFyberUserId();
    }
}

namespace TapjoyUnity.Internal.UnityCompat
{
    public class SceneCompat
    {
        public readonly int buildIndex;
        public readonly string name;
        public SceneCompat(object scene, bool isValid, int buildIndex, string name, string path)
        {
            this.buildIndex = buildIndex; this.name = name;
        }
        public override string ToString() => name + " #" + buildIndex;
    }
}

namespace TapjoyUnity.Internal
{
    using TapjoyUnity.Internal.UnityCompat;

    public static class ApiBindingAndroid
    {
        public static void Install() => Console.WriteLine("[tapjoy] Android binding installed");
    }

    public static class UnityDependency
    {
        public static Func<int> sceneCount;
        public static Func<SceneCompat> GetActiveScene;
        public static Func<int, SceneCompat> GetSceneAt;
        public static Func<object, string> ToJson;
        public static readonly List<string> events = new List<string>();

        private static void Record(string e)
        {
            events.Add(e);
            Console.WriteLine("[tapjoy] " + e);
        }
        public static void OnActiveSceneChanged(SceneCompat oldScene, SceneCompat newScene) => Record("active scene changed: " + oldScene + " -> " + newScene);
        public static void OnSceneLoaded(SceneCompat scene, int mode) => Record("scene loaded: " + scene + " mode " + mode);
        public static void OnSceneUnloaded(SceneCompat scene) => Record("scene unloaded: " + scene);
    }
}
