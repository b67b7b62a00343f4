// A stand-in for the Unity engine: the player loop. It keeps the scene's objects, calls the
// scripts' Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy in Unity's order,
// runs coroutines and Invoke, and destroys objects at the end of the frame. The player (the
// program's start) calls Frame once a frame; Reset clears the scene between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private class Delayed
        {
            public Object target;
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<Delayed> s_invokes = new List<Delayed>();
        private static readonly List<Delayed> s_destroys = new List<Delayed>();
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        private static int s_madeUp;

        /// <summary>Set by the player: the game's own component types that a prefab carries, so a
        /// placeholder answers GetComponent of them with a blank one.</summary>
        public static Predicate<Type> PrefabComponent = type => false;

        /// <summary>True once Application.Quit was called.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Runs one frame: input, Start, Update, Invoke and coroutines, LateUpdate, then
        /// the destroys that came due.</summary>
        public static void Frame()
        {
            Input.BeginFrame();
            foreach (Behaviour behaviour in _Running())
            {
                if (!behaviour.m_started && IsRunning(behaviour))
                {
                    behaviour.m_started = true;
                    object result = _Send(behaviour, "Start");
                    if (result is IEnumerator && behaviour is MonoBehaviour)
                    {
                        StartCoroutine((MonoBehaviour)behaviour, (IEnumerator)result);
                    }
                }
            }
            _SendAll("Update");
            _RunInvokes();
            _RunCoroutines();
            _SendAll("LateUpdate");
            _RunDestroys();
            Time.Advance();
        }

        /// <summary>Destroys every object of the scene at once, as when the player stops.</summary>
        public static void Reset()
        {
            foreach (GameObject go in new List<GameObject>(s_objects))
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            s_objects.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            Resources.Clear();
            Input.Clear();
            Time.Reset();
            Random.Reset();
            Debug.Errors.Clear();
            QuitRequested = false;
        }

        /// <summary>Every object of the scene, active or not, in the order they were made.</summary>
        public static IList<GameObject> Objects
        {
            get { return s_objects.AsReadOnly(); }
        }

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        internal static bool IsRunning(Behaviour behaviour)
        {
            return !behaviour.m_destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        /// <summary>The behaviours of go and its children that run now.</summary>
        internal static List<Behaviour> RunningBehaviours(GameObject go)
        {
            List<Behaviour> running = new List<Behaviour>();
            if (!go.m_isAsset)
            {
                _CollectRunning(go, running);
            }
            return running;
        }

        private static void _CollectRunning(GameObject go, List<Behaviour> running)
        {
            foreach (Component component in go.m_components)
            {
                if (component is Behaviour && IsRunning((Behaviour)component))
                {
                    running.Add((Behaviour)component);
                }
            }
            foreach (Transform child in go.transform.m_children)
            {
                _CollectRunning(child.gameObject, running);
            }
        }

        /// <summary>After a change of active flag or parent: Awake the new, OnDisable the stopped, OnEnable the started.</summary>
        internal static void ActiveChanged(GameObject go, List<Behaviour> before)
        {
            if (go.m_isAsset)
            {
                return;
            }
            _AwakeAll(go);
            List<Behaviour> after = RunningBehaviours(go);
            foreach (Behaviour behaviour in before)
            {
                if (!after.Contains(behaviour))
                {
                    _Send(behaviour, "OnDisable");
                }
            }
            foreach (Behaviour behaviour in after)
            {
                if (!before.Contains(behaviour) && IsRunning(behaviour))
                {
                    _Send(behaviour, "OnEnable");
                }
            }
        }

        private static void _AwakeAll(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in new List<Component>(go.m_components))
            {
                if (!component.m_awoken)
                {
                    component.m_awoken = true;
                    _Send(component, "Awake");
                }
            }
            foreach (Transform child in new List<Transform>(go.transform.m_children))
            {
                _AwakeAll(child.gameObject);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour, bool wasRunning)
        {
            bool running = IsRunning(behaviour);
            if (wasRunning && !running)
            {
                _Send(behaviour, "OnDisable");
            }
            else if (!wasRunning && running)
            {
                _Send(behaviour, "OnEnable");
            }
        }

        internal static void ComponentAdded(Component component)
        {
            GameObject go = component.gameObject;
            if (go.m_isAsset || !go.activeInHierarchy)
            {
                return;
            }
            component.m_awoken = true;
            _Send(component, "Awake");
            if (component is Behaviour && IsRunning((Behaviour)component))
            {
                _Send(component, "OnEnable");
            }
        }

        internal static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject go in s_objects)
                {
                    if (go.transform.parent == null && go.name == rootName && go.activeInHierarchy)
                    {
                        if (slash < 0)
                        {
                            return go;
                        }
                        Transform found = go.transform.Find(path.Substring(slash + 1));
                        if (found != null && found.gameObject.activeInHierarchy)
                        {
                            return found.gameObject;
                        }
                    }
                }
                return null;
            }
            foreach (GameObject go in s_objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        internal static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in s_objects)
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        #region Placeholders
        /// <summary>Engine types, and the game types that a prefab carries, are made up on a placeholder.</summary>
        internal static bool MayMakeUp(Type type)
        {
            if (type.Assembly == typeof(Object).Assembly)
            {
                return typeof(Component).IsAssignableFrom(type) && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
            }
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && PrefabComponent(type);
        }

        internal static Type BlankTypeFor(Type type)
        {
            if (type == typeof(Renderer))
            {
                return typeof(SpriteRenderer);
            }
            if (type == typeof(Collider2D))
            {
                return typeof(BoxCollider2D);
            }
            return type;
        }

        /// <summary>A blank child that a placeholder lacked, at a spot of its own.</summary>
        internal static Transform MakeUpChild(Transform parent, string name)
        {
            GameObject child = new GameObject(name, parent.gameObject.m_isAsset);
            child.m_isPlaceholder = true;
            int n = ++s_madeUp;
            child.transform.SetParent(parent, false);
            child.transform.localPosition = new Vector3((n % 40) * 2.5f + 1f, ((n / 40) % 40) * 2.5f + 1f, 0f);
            return child.transform;
        }

        /// <summary>A made-up component gets blank parts: a clip, a sprite, and for each empty
        /// [SerializeField] object or component field a blank child named after the field.</summary>
        internal static void FillSerializedFields(Component component)
        {
            if (component is AudioSource)
            {
                ((AudioSource)component).clip = new AudioClip();
            }
            if (component is SpriteRenderer)
            {
                ((SpriteRenderer)component).sprite = new Sprite();
            }
            for (Type type = component.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    string childName = field.Name.StartsWith("m_") ? field.Name.Substring(2) : field.Name;
                    childName = childName.EndsWith("Structs") ? childName.Substring(0, childName.Length - 7)
                        : childName.EndsWith("Struct") ? childName.Substring(0, childName.Length - 6) : childName;
                    Array array = field.GetValue(component) as Array;
                    if (array != null)
                    {
                        for (int i = 0; i < array.Length; ++i)
                        {
                            if (array.GetValue(i) == null)
                            {
                                array.SetValue(_BlankPart(component, childName + (i == 0 ? "" : (i + 1).ToString()), array.GetType().GetElementType()), i);
                            }
                        }
                    }
                    else if (field.GetValue(component) == null)
                    {
                        object part = _BlankPart(component, childName, field.FieldType);
                        if (part != null)
                        {
                            field.SetValue(component, part);
                        }
                    }
                }
            }
        }

        /// <summary>The blank child of that name, or its blank component of that type.</summary>
        private static object _BlankPart(Component owner, string childName, Type type)
        {
            if (type == typeof(GameObject))
            {
                return owner.transform.Find(childName).gameObject;
            }
            if (typeof(Component).IsAssignableFrom(type) && MayMakeUp(type))
            {
                return owner.transform.Find(childName).GetComponent(type);
            }
            return null;
        }

        internal static GameObject Clone(GameObject source)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = _CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    _CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            ActiveChanged(copy, new List<Behaviour>());
            return copy;
        }

        private static GameObject _CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.m_isPlaceholder = source.m_isPlaceholder;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.m_components)
            {
                if (!(component is Transform) && !component.m_destroyed)
                {
                    Component added = (Component)Activator.CreateInstance(component.GetType(), true);
                    added.m_gameObject = copy;
                    copy.m_components.Add(added);
                    map[component] = added;
                }
            }
            foreach (Transform child in source.transform.m_children)
            {
                _CloneTree(child.gameObject, copy.transform, map);
            }
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            return copy;
        }

        private static void _CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    bool engineState = type.Assembly == typeof(Object).Assembly && field.Name.StartsWith("m_") && field.DeclaringType != typeof(Object)
                        && (type == typeof(Component) || type == typeof(Behaviour));
                    // Fields of game types are copied here whenever they are public or marked
                    // [SerializeField], even if their type cannot be serialized or they are marked
                    // [NonSerialized]; Unity's Instantiate copies only the fields it serializes.
                    if (engineState || (type.Assembly != typeof(Object).Assembly && !field.IsPublic && !field.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    if (field.IsInitOnly || field.IsLiteral)
                    {
                        continue;
                    }
                    field.SetValue(to, _Map(field.GetValue(from), map));
                }
            }
        }

        private static object _Map(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if ((object)obj != null && map.ContainsKey(obj))
            {
                return map[obj];
            }
            Array array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; ++i)
                {
                    copy.SetValue(_Map(array.GetValue(i), map), i);
                }
                return copy;
            }
            // Any value that is neither a mapped object nor an array of objects is returned
            // unchanged, so a List or an array of plain values is shared by the original and its
            // copy; Unity's Instantiate gives the copy its own serialized lists and arrays.
            return value;
        }
        #endregion

        #region Destroy
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroys.Add(new Delayed { target = obj, time = Time.time + delay });
        }

        private static void _RunDestroys()
        {
            foreach (Delayed due in new List<Delayed>(s_destroys))
            {
                if (_IsDue(due.time))
                {
                    s_destroys.Remove(due);
                    DestroyNow(due.target);
                }
            }
        }

        /// <summary>A time comes due in the frame that reaches it, to half a frame.</summary>
        private static bool _IsDue(float time)
        {
            return time <= Time.time + Time.deltaTime * 0.5f;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Behaviour behaviour in RunningBehaviours(go))
                {
                    _Send(behaviour, "OnDisable");
                }
                _DestroyTree(go);
                if (go.transform.parent != null)
                {
                    go.transform.parent.m_children.Remove(go.transform);
                }
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                if (component is Transform)
                {
                    return;
                }
                if (component is Behaviour && IsRunning((Behaviour)component))
                {
                    _Send(component, "OnDisable");
                }
                if (component.m_awoken)
                {
                    _Send(component, "OnDestroy");
                }
                component.m_destroyed = true;
                component.gameObject.m_components.Remove(component);
                return;
            }
            obj.m_destroyed = true;
        }

        private static void _DestroyTree(GameObject go)
        {
            foreach (Component component in new List<Component>(go.m_components))
            {
                if (component.m_awoken)
                {
                    _Send(component, "OnDestroy");
                }
            }
            foreach (Transform child in new List<Transform>(go.transform.m_children))
            {
                _DestroyTree(child.gameObject);
            }
            foreach (Component component in go.m_components)
            {
                component.m_destroyed = true;
            }
            go.m_destroyed = true;
            s_objects.Remove(go);
        }
        #endregion

        #region Coroutines and Invoke
        /// <summary>
        /// Unlike Unity, this starts the coroutine even when the owner's object is inactive and
        /// runs its first step at once; Unity refuses to start a coroutine on an inactive object
        /// and logs an error.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine();
            coroutine.m_owner = owner;
            coroutine.m_stack.Push(routine);
            s_coroutines.Add(coroutine);
            _Step(coroutine);
            return coroutine;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            s_invokes.Add(new Delayed { owner = owner, method = method, time = Time.time + delay });
        }

        private static void _RunInvokes()
        {
            foreach (Delayed due in new List<Delayed>(s_invokes))
            {
                if (!_IsDue(due.time))
                {
                    continue;
                }
                s_invokes.Remove(due);
                if (due.owner != null)
                {
                    _Send(due.owner, due.method);
                }
            }
        }

        private static void _RunCoroutines()
        {
            foreach (Coroutine coroutine in new List<Coroutine>(s_coroutines))
            {
                if (coroutine.m_owner == null || !coroutine.m_owner.gameObject.activeInHierarchy)
                {
                    coroutine.m_done = true;
                    s_coroutines.Remove(coroutine);
                    continue;
                }
                if (_IsDue(coroutine.m_resumeTime))
                {
                    _Step(coroutine);
                }
            }
        }

        /// <summary>Runs the coroutine to its next yield: null waits a frame, WaitForSeconds its time,
        /// an IEnumerator or Coroutine runs to its end first.</summary>
        private static void _Step(Coroutine coroutine)
        {
            while (coroutine.m_stack.Count > 0)
            {
                IEnumerator top = coroutine.m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    coroutine.m_stack.Clear();
                    break;
                }
                if (!more)
                {
                    coroutine.m_stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    coroutine.m_stack.Push((IEnumerator)current);
                    continue;
                }
                if (current is Coroutine)
                {
                    coroutine.m_stack.Push(_WaitFor((Coroutine)current));
                    continue;
                }
                WaitForSeconds wait = current as WaitForSeconds;
                // Any yielded value other than an IEnumerator, a Coroutine or WaitForSeconds just
                // waits one frame here, whereas Unity resumes WaitForEndOfFrame later in the same
                // frame.
                coroutine.m_resumeTime = Time.time + (wait != null ? wait.m_seconds : 0f) + Time.deltaTime * 0.5f;
                return;
            }
            coroutine.m_done = true;
            s_coroutines.Remove(coroutine);
        }

        private static IEnumerator _WaitFor(Coroutine other)
        {
            while (!other.m_done)
            {
                yield return null;
            }
        }
        #endregion

        #region Messages
        private static List<Behaviour> _Running()
        {
            List<Behaviour> running = new List<Behaviour>();
            foreach (GameObject go in new List<GameObject>(s_objects))
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.m_components)
                {
                    if (component is Behaviour && ((Behaviour)component).enabled)
                    {
                        running.Add((Behaviour)component);
                    }
                }
            }
            return running;
        }

        private static void _SendAll(string message)
        {
            foreach (Behaviour behaviour in _Running())
            {
                if (behaviour.m_started && IsRunning(behaviour))
                {
                    _Send(behaviour, message);
                }
            }
        }

        /// <summary>Calls the script's method of that name, if it has one, as Unity would: an
        /// exception is logged and the next script goes on.</summary>
        private static object _Send(Component component, string message)
        {
            Type type = component.GetType();
            string key = type.FullName + "." + message;
            MethodInfo method;
            if (!s_methods.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_methods[key] = method;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
        #endregion
    }
}
