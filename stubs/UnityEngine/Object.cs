// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, Transform and
// Collider. It keeps the hierarchy, activation, component lookup (interfaces too), cloning with
// references remapped inside the clone, and hands lifecycle calls to EngineLoop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_name;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        /// <summary>As in Unity, a destroyed object compares equal to null and tests false.</summary>
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Compares references only, so a destroyed object does not Equals null here, whereas
        /// Unity's Equals compares the way == does.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Clones the whole hierarchy with its components; references that point inside the original
        /// point at the matching clone. The clone is named "name(Clone)" and wakes up if it is active.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map, false);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    Serialized.CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.transform.SetParent(parent, false);
            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }

        /// <summary>The clone's root stays inactive until its fields are copied.</summary>
        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, bool active)
        {
            var copy = new GameObject(source.name, active);
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.components)
            {
                if (component is Transform) continue;
                var clone = (Component)Activator.CreateInstance(component.GetType());
                copy.Attach(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children)
            {
                CloneTree(child.gameObject, map, child.gameObject.activeSelf).transform.Adopt(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Destruction happens at once: the object tests false and OnDestroy runs before this
        /// returns. Unity waits until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) EngineLoop.Deactivate(go, true);
                foreach (var each in go.Tree().ToList())
                {
                    foreach (var component in each.components)
                    {
                        if ((component as MonoBehaviour)?.awoken == true) EngineLoop.Call((MonoBehaviour)component, "OnDestroy");
                        component.destroyed = true;
                    }
                    each.destroyed = true;
                    EngineLoop.objects.Remove(each);
                }
                go.transform.SetParent(null, false);
                return;
            }
            var behaviour = obj as MonoBehaviour;
            if (behaviour != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
            {
                EngineLoop.Call(behaviour, "OnDisable");
            }
            EngineLoop.Call(behaviour, "OnDestroy");
            obj.destroyed = true;
            (obj as Component)?.gameObject.components.Remove((Component)obj);
        }

        /// <summary>Finds a component in the scene; prefab assets are never searched.</summary>
        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
        {
            foreach (var go in EngineLoop.objects)
            {
                if (!go.inScene || (!includeInactive && !go.activeInHierarchy)) continue;
                var found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active;

        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when a tag not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            this.active = active;
            transform = new Transform();
            Attach(transform);
            EngineLoop.objects.Add(this);
        }

        internal bool inScene
        {
            get
            {
                var root = transform;
                while (root.parent != null) root = root.parent;
                return !root.gameObject.isAsset;
            }
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed) return false;
                return transform.parent == null ? !isAsset : transform.parent.gameObject.activeInHierarchy;
            }
        }

        public GameObject gameObject { get { return this; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            EngineLoop.HierarchyChanged(this, was);
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            var component = Activator.CreateInstance<T>();
            Attach(component);
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && activeInHierarchy && !EngineLoop.loading)
            {
                EngineLoop.Wake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in components)
            {
                if (component is T found && !component.destroyed) return found;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            foreach (var go in Tree())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                result.AddRange(go.components.OfType<T>());
            }
            return result.ToArray();
        }

        /// <summary>Calls the named method, private ones too, on every script of this object.</summary>
        public void SendMessage(string methodName)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                EngineLoop.Call(behaviour, methodName);
            }
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
            {
                foreach (var go in child.gameObject.Tree()) yield return go;
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public bool CompareTag(string value)
        {
            return gameObject.CompareTag(value);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                var behaviour = this as MonoBehaviour;
                if (behaviour != null && behaviour.awoken && gameObject.activeInHierarchy)
                {
                    EngineLoop.Call(behaviour, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    /// <summary>
    /// An empty Behaviour with no physics. Unity's Collider derives from Component directly and
    /// takes part in physics.
    /// </summary>
    public class Collider : Behaviour
    {
    }

    /// <summary>
    /// Position, rotation and scale relative to the parent. World position adds up the parents'
    /// positions (parents here are never rotated or scaled when positions are read).
    /// </summary>
    public sealed class Transform : Component
    {
        Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform value, bool worldPositionStays)
        {
            if (m_parent == value) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            m_parent?.children.Remove(this);
            m_parent = value;
            m_parent?.children.Add(this);
            if (worldPositionStays) position = world;
            EngineLoop.HierarchyChanged(gameObject, was);
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        internal void Adopt(Transform value)
        {
            m_parent = value;
            value.children.Add(this);
        }
    }
}
