// A stand-in for the Unity engine: a GameObject with its components, its active flag and its place
// in the scene. A placeholder (a prefab that Resources.Load made up, its copies and its made-up
// parts) answers the game's look-ups with blank parts, as the missing art would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        private Transform m_transform;
        private bool m_activeSelf = true;
        internal bool m_isPlaceholder;
        internal bool m_isAsset;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            m_isAsset = isAsset;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!isAsset)
            {
                EngineLoop.Register(this);
            }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || m_isAsset || !m_activeSelf)
                {
                    return false;
                }
                Transform parent = m_transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            List<Behaviour> before = EngineLoop.RunningBehaviours(this);
            m_activeSelf = value;
            EngineLoop.ActiveChanged(this, before);
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Collider2D collider2D
        {
            get { return GetComponent<Collider2D>(); }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_components)
            {
                if (type.IsInstanceOfType(component) && !component.m_destroyed)
                {
                    return component;
                }
            }
            // Unlike Unity, whose GetComponent never adds anything, this placeholder adds a blank
            // component of any type MayMakeUp allows and returns it.
            if (m_isPlaceholder && EngineLoop.MayMakeUp(type))
            {
                return AddComponent(EngineLoop.BlankTypeFor(type));
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>(false);
            if (found.Length > 0)
            {
                return found[0];
            }
            // A placeholder holds the missing part itself, made up blank as GetComponent does.
            return m_isPlaceholder ? GetComponent<T>() : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            _CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void _CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !m_isAsset)
            {
                return;
            }
            foreach (Component component in m_components)
            {
                if (component is T && !component.m_destroyed)
                {
                    found.Add((T)(object)component);
                }
            }
            for (int i = 0; i < m_transform.childCount; ++i)
            {
                m_transform.GetChild(i).gameObject._CollectInChildren(found, includeInactive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
            {
                return m_transform;
            }
            foreach (object attribute in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type named in each RequireComponent is added here; Unity adds
                // every type the attribute lists.
                Type required = ((RequireComponent)attribute).m_Type0;
                if (GetComponent(required) == null)
                {
                    AddComponent(EngineLoop.BlankTypeFor(required));
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_gameObject = this;
            m_components.Add(component);
            if (m_isPlaceholder)
            {
                EngineLoop.FillSerializedFields(component);
            }
            EngineLoop.ComponentAdded(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            return EngineLoop.Find(name);
        }

        /// <summary>
        /// Any tag is accepted here, and an unknown tag gives null; Unity throws for a tag that is
        /// not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return EngineLoop.FindWithTag(tag);
        }

        internal GameObject Clone()
        {
            return EngineLoop.Clone(this);
        }
    }
}
