// Stand-in for UnityEngine.GameObject (engine object model): components, activation, tags, messages, find.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keepOnLoad;
        internal Scene ownerScene;
        Transform objectTransform;

        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            ownerScene = SceneManager.GetActiveScene();
            objectTransform = new Transform();
            Attach(objectTransform);
            Engine.Register(this);
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform
        {
            get { return objectTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, whose setter throws a UnityException
        /// for a tag that is not defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public Scene scene
        {
            get { return keepOnLoad ? SceneManager.DontDestroyOnLoadScene : ownerScene; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == active)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                Engine.ActivationChanged(this, !was);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            if (component is Transform t)
            {
                if (objectTransform != null && objectTransform != t)
                {
                    t.CopyFrom(objectTransform);
                    components.Remove(objectTransform);
                    objectTransform.destroyed = true;
                }
                objectTransform = t;
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Only the requested type is created and attached, so RequireComponent and
        /// DisallowMultipleComponent are ignored, unlike Unity, which first adds missing required
        /// components and refuses a second copy of a component that disallows it.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Engine.FillSerializedFields(component, 0);
            Attach(component);
            Engine.ComponentAdded(component);
            return component;
        }

        internal IEnumerable<Component> Live()
        {
            return components.Where(c => !c.destroyed);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in Live())
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return Live().FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return Live().OfType<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return Live().Where(type.IsInstanceOfType).ToArray();
        }

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (GameObject go in child.gameObject.SelfAndDescendants(includeInactive))
                {
                    yield return go;
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentsInParent<T>(false).FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    found.AddRange(t.gameObject.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Engine.Send(new[] { this }, methodName, value, options);
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            var targets = new List<GameObject>();
            for (Transform t = transform; t != null; t = t.parent)
            {
                targets.Add(t.gameObject);
            }
            Engine.Send(targets, methodName, value, options);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Engine.Objects().Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
                {
                    Transform found = root.transform.Find(parts[1]);
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            return Engine.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        /// <summary>
        /// A tag that is not defined matches nothing and gives an empty array in this stub, unlike
        /// Unity, which throws a UnityException saying the tag is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Objects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
