// Stand-in for UnityEngine.SceneManagement: the active scene's name and LoadScene, which replaces the scene on the next frame (scenes themselves are not written, so the new one starts empty).
using System.Linq;
using StandIn;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static string activeScene = "SampleScene";
        private static string pendingScene;

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeScene };
        }

        /// <summary>The switch happens at the start of the next frame (Host.Frame).</summary>
        public static void LoadScene(string sceneName)
        {
            pendingScene = sceneName;
        }

        // Host.Reset: the host's first scene.
        internal static void Reset()
        {
            activeScene = "SampleScene";
            pendingScene = null;
        }

        // Host.Frame: the objects of the old scene are destroyed (OnDisable, OnDestroy) and the named scene becomes the active one.
        internal static void LoadPending()
        {
            if (pendingScene == null) return;
            foreach (GameObject go in Host.SceneObjects().Where(g => g.transform.parent == null))
            {
                if (Object.Alive(go)) Host.DestroyNow(go);
            }
            activeScene = pendingScene;
            pendingScene = null;
        }
    }
}
