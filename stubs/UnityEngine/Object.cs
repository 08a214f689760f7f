// Stand-in for the Unity engine (not the engine itself): objects, game objects, components and the
// transform hierarchy, with the members the scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, Object has no overloaded ==, so a destroyed object here still compares unequal
    /// to null.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; } = "";

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        /// <summary>
        /// Copies the game object (or the component's game object) with all its children. Each
        /// component is a new instance with its serialized fields copied; references into the copied
        /// hierarchy, arrays and lists included, point at the copies. The copy lands at the root and
        /// wakes if it is active.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            EngineHost.ActiveChanged(copy, false);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform, false);
            copy.activeSelfValue = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rect)
            {
                ((RectTransform)copy.transform).anchoredPosition = rect.anchoredPosition;
            }
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // This copies a field whatever its type, unlike Unity, which copies only
                    // fields of serializable types. A dictionary or other non-list collection
                    // comes back as the same shared instance, because Remap passes it through
                    // unchanged.
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)) || type.Assembly == typeof(Object).Assembly)
                    {
                        field.SetValue(to, Remap(field.GetValue(from), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object copy) ? copy : obj;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }

        public static void DestroyImmediate(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null)
            {
                // Unity's DestroyImmediate also takes a component and removes just that component.
                // This stub throws for one instead.
                throw new NotSupportedException("the stand-in destroys game objects only");
            }
            if (go.activeInHierarchy)
            {
                EngineHost.Deactivate(go);
            }
            if (go.transform.parentTransform != null)
            {
                go.transform.parentTransform.children.Remove(go.transform);
                go.transform.parentTransform = null;
            }
            EngineHost.Remove(go);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>The first component of that type whose game object is active in the scene.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineHost.objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component component in go.components)
                    {
                        if (type.IsInstanceOfType(component))
                        {
                            return component;
                        }
                    }
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;

        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, false, true)
        {
        }

        /// <summary>A game object with these components; typeof(RectTransform) makes it a UI object.</summary>
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, true)
        {
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, bool rect, bool active)
        {
            this.name = name;
            activeSelfValue = active;
            transform = (Transform)Attach(rect ? new RectTransform() : new Transform());
            EngineHost.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && !destroyed && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfValue = value;
            EngineHost.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            if (activeInHierarchy && component is MonoBehaviour behaviour)
            {
                EngineHost.Enable(behaviour);
            }
            return component;
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                EngineHost.behaviours.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>Position, scale and hierarchy; rotation and the parent's scale are not modelled.</summary>
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            EngineHost.ActiveChanged(gameObject, was);
        }

        public void Translate(Vector3 translation)
        {
            localPosition += translation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
    }
}
