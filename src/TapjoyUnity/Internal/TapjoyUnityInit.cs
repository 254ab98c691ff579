/*
 * Bridges Unity's SceneManager into UnityDependency the first time any TapjoyUnityInit wakes. It
 * installs the Android API binding, forwards scene activation, load and unload events, and
 * supplies delegates for scene count, the active scene, lookup by index and JSON serialization.
 * Every Scene passes through Wrap before it reaches UnityDependency.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ImplCompat = TapjoyUnity.Internal.UnityCompat.SceneCompat;

namespace TapjoyUnity.Internal
{
    public sealed class TapjoyUnityInit : MonoBehaviour
    {
        /// <summary>
        /// Static, so it is shared by all instances; a second instance's Awake skips registration
        /// and no event gets two handlers.
        /// </summary>
        private static bool initialized = false;

        private void Awake()
        {
            if (!initialized)
            {
                initialized = true;

                ApiBindingAndroid.Install();

                SceneManager.activeSceneChanged += (oldScene, newScene)
                    => UnityDependency.OnActiveSceneChanged(Wrap(oldScene), Wrap(newScene));
                SceneManager.sceneLoaded += (scene, mode)
                    => UnityDependency.OnSceneLoaded(Wrap(scene), (int)mode);
                SceneManager.sceneUnloaded += scene
                    => UnityDependency.OnSceneUnloaded(Wrap(scene));

                UnityDependency.sceneCount = () => SceneManager.sceneCount;
                UnityDependency.GetActiveScene = () => Wrap(SceneManager.GetActiveScene());
                UnityDependency.GetSceneAt = index => Wrap(SceneManager.GetSceneAt(index));
                UnityDependency.ToJson = JsonUtility.ToJson;
            }
        }

        private static ImplCompat Wrap(Scene scene)
        {
            // Passes the scene together with its validity, build index, name and path.
            return new ImplCompat(scene, scene.IsValid(), scene.buildIndex, scene.name, scene.path);
        }
    }
}
