// Stand-in for DeltaDNA.Singleton<T> (the DeltaDNA SDK's singleton base): Instance is the one component T in the
// world, made on a new persistent GameObject when there is none.
using UnityEngine;

namespace DeltaDNA
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(go);
                        instance = go.AddComponent<T>();
                    }
                }
                return instance;
            }
        }
    }
}
