// Stand-in for UnityEngine.SceneManagement: the game hands over its scene names in build order; loading a scene
// destroys every object not kept with DontDestroyOnLoad, makes the scene active and tells the survivors. Scenes are
// not written: a loaded scene starts empty unless a host builds its objects (sceneLoaded).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal int index;
        internal string sceneName;

        public string name
        {
            get { return sceneName; }
        }

        public int buildIndex
        {
            get { return index; }
        }

        public GameObject[] GetRootGameObjects()
        {
            Scene self = this;
            return Engine.Objects().Where(g => g.transform.parent == null && g.scene == self).ToArray();
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.index == b.index && a.sceneName == b.sceneName;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Scene s && this == s;
        }

        public override int GetHashCode()
        {
            return index;
        }
    }

    public static class SceneManager
    {
        static readonly List<string> buildScenes = new List<string>();
        static int activeIndex;

        internal static readonly Scene DontDestroyOnLoadScene = new Scene { index = -1, sceneName = "DontDestroyOnLoad" };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // Stand-in hook: the game's scene names in build order (index 0 is the first scene).
        public static void SetBuildScenes(params string[] names)
        {
            buildScenes.Clear();
            buildScenes.AddRange(names);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { index = activeIndex, sceneName = activeIndex < buildScenes.Count ? buildScenes[activeIndex] : "" };
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(IndexOf(sceneName));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Load(sceneBuildIndex, null, true);
        }

        // The player's first scene: loaded at start, so no OnLevelWasLoaded.
        internal static void LoadFirst()
        {
            Load(0, null, false);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(IndexOf(sceneName));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var operation = new AsyncOperation();
            Engine.pendingSceneLoad = () => Load(sceneBuildIndex, operation, true);
            return operation;
        }

        static int IndexOf(string sceneName)
        {
            int index = buildScenes.IndexOf(sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            }
            return index;
        }

        static void Load(int index, AsyncOperation operation, bool levelWasLoaded)
        {
            // An out-of-range build index is dropped silently in this stub, while Unity logs an
            // error for it; only a name missing from the build list gets a message, through
            // IndexOf.
            if (index < 0 || index >= buildScenes.Count)
            {
                return;
            }
            if (Engine.inFrame && operation == null)
            {
                Engine.pendingSceneLoad = () => Load(index, null, levelWasLoaded);
                return;
            }
            foreach (GameObject root in Engine.Objects().Where(g => g.transform.parent == null && !g.keepOnLoad))
            {
                Engine.DestroyNow(root);
            }
            activeIndex = index;
            Time.LevelLoaded();
            if (operation != null)
            {
                operation.isDone = true;
            }
            Scene scene = GetActiveScene();
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
            foreach (GameObject go in Engine.Objects().Where(g => levelWasLoaded && g.activeInHierarchy))
            {
                foreach (Component c in go.components.Where(c => !c.destroyed).ToList())
                {
                    Engine.Message(c, "OnLevelWasLoaded", new object[] { index });
                }
            }
        }

        internal static void ResetState()
        {
            activeIndex = 0;
        }
    }
}
