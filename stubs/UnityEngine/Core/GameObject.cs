// Stand-in for the engine's GameObject: components, tags, activity, look-ups and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keptOnLoad;
        internal bool prefab;
        internal bool pending;
        Transform ownTransform;

        public string tag = "Untagged";
        /// <summary>
        /// A plain field that takes any value, while Unity rejects a layer outside 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Host.Register(this);
            Type transformType = types.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            ownTransform = (Transform)Host.CreateComponent(this, transformType);
            components.Add(ownTransform);
            foreach (Type t in types)
                if (!typeof(Transform).IsAssignableFrom(t))
                    AddComponent(t);
        }

        internal GameObject(bool forClone)
        {
        }

        public Transform transform
        {
            get { return ownTransform; }
            internal set { ownTransform = value; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || prefab)
                    return false;
                for (Transform t = ownTransform; t != null; t = t.parentTransform)
                    if (!t.gameObject.active)
                        return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (value == active)
                return;
            bool wasLive = activeInHierarchy;
            active = value;
            bool isLive = activeInHierarchy;
            if (!wasLive && isLive)
                Host.Activate(this);
            else if (wasLive && !isLive)
                Host.Deactivate(this);
        }

        public bool CompareTag(string other)
        {
            return tag == other;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                // A RectTransform takes the place of the plain Transform, keeping its place in the hierarchy.
                if (type.IsInstanceOfType(ownTransform))
                    return ownTransform;
                Transform replacement = (Transform)Host.CreateComponent(this, type);
                replacement.TakeOver(ownTransform);
                components[components.IndexOf(ownTransform)] = replacement;
                ownTransform = replacement;
                return replacement;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (needed != null && GetComponent(needed) == null)
                        AddComponent(needed);
            // No DisallowMultipleComponent check is made, so a second copy of such a component is
            // always added, whereas Unity refuses it.
            Component c = Host.CreateComponent(this, type);
            components.Add(c);
            Host.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public Component GetComponentInChildren(Type type)
        {
            return Descendants(false).SelectMany(g => g.components).FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Descendants(includeInactive).SelectMany(g => g.components).Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = ownTransform; t != null; t = t.parentTransform)
            {
                if (!t.gameObject.ActiveChain())
                    continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        // This object and its descendants, depth first; inactive ones only when asked for.
        internal IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !ActiveChain())
                return new GameObject[0];
            return Subtree(includeInactive);
        }

        IEnumerable<GameObject> Subtree(bool includeInactive)
        {
            yield return this;
            foreach (Transform child in ownTransform.children.ToArray())
                if (includeInactive || child.gameObject.active)
                    foreach (GameObject g in child.gameObject.Subtree(includeInactive))
                        yield return g;
        }

        // Active along the parent chain, whether or not the object is live in a scene.
        internal bool ActiveChain()
        {
            for (Transform t = ownTransform; t != null; t = t.parentTransform)
                if (!t.gameObject.active)
                    return false;
            return !destroyed;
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
            if (!activeInHierarchy)
                return;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed)
                    continue;
                MethodInfo m = Host.FindMethod(c.GetType(), methodName);
                if (m == null)
                    continue;
                received = true;
                Host.Call(c, m, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        // Calls the method on every enabled behaviour (and enabled-less component) that has it.
        internal void CallEvent(string method, params object[] args)
        {
            if (!activeInHierarchy)
                return;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || (c is Behaviour b && !b.enabled))
                    continue;
                MethodInfo m = Host.FindMethod(c.GetType(), method);
                if (m != null)
                    Host.Call(c, m, args.Length > 0 ? args[0] : null);
            }
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Host.LiveObjects().Where(g => g.transform.parentTransform == null && g.name == parts[0]))
                {
                    Transform t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy)
                        return t.gameObject;
                }
                return null;
            }
            return Host.LiveObjects().FirstOrDefault(g => g.name == name);
        }

        /// <summary>
        /// An undefined tag just finds nothing and gives null here, while Unity throws for a tag
        /// that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Host.LiveObjects().FirstOrDefault(g => g.tag == tag);
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        /// <summary>
        /// An undefined tag gives an empty array here, while Unity throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.LiveObjects().Where(g => g.tag == tag).ToArray();
        }
    }
}
