// Stand-in for UnityEngine.ScriptableObject: a data object made in code, with Awake and OnEnable on creation.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var made = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Call(made, "Awake");
            Engine.Call(made, "OnEnable");
            return made;
        }
    }
}
