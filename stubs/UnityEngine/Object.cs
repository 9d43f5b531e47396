// Stand-in for the Unity engine: objects, components and transforms, written from what the game's
// scripts call. Not the engine; just enough of it for the scripts to run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool gone { get { return destroyed; } }

        // Unity's rule: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool anull = ReferenceEquals(a, null) || a.gone;
            bool bnull = ReferenceEquals(b, null) || b.gone;
            return anull || bnull ? anull && bnull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = source.copy(map, null);
            foreach (Object made in map.Values)
            {
                if (made is Component && !(made is Transform))
                {
                    remap(made, map);
                }
            }
            Engine.wake(copy);
            return map[original];
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The rotation is ignored here, while Unity sets it on the copy.
            Object copy = Instantiate(original);
            (copy as GameObject ?? ((Component)copy).gameObject).transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.destroyAtEndOfFrame(obj);
            }
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.schedule(() => Destroy(obj), t);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.live().SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).transform.root.gameObject.dontDestroy = true;
        }

        internal Object cloneFields()
        {
            // Fields are copied shallowly, so a list or a non-Object array is shared by the
            // original and the copy, while Unity's copy gets its own.
            Object copy = (Object)MemberwiseClone();
            copy.destroyed = false;
            return copy;
        }

        // Points every reference into the copied hierarchy at the copy, as a prefab's copy does.
        static void remap(Object target, Dictionary<Object, Object> map)
        {
            for (Type type = target.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(target);
                    if (value is Object && map.ContainsKey((Object)value))
                    {
                        field.SetValue(target, map[(Object)value]);
                    }
                    else if (value is Array && typeof(Object).IsAssignableFrom(field.FieldType.GetElementType()))
                    {
                        Array array = (Array)((Array)value).Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            Object item = (Object)array.GetValue(i);
                            if (item is not null && map.ContainsKey(item))
                            {
                                array.SetValue(map[item], i);
                            }
                        }
                        field.SetValue(target, array);
                    }
                    else if (value is UnityEventBase)
                    {
                        field.SetValue(target, ((UnityEventBase)value).copy(map));
                    }
                }
            }
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        bool active = true;
        internal bool dontDestroy;
        internal List<Component> components = new List<Component>();

        /// <summary>Marks an asset (a prefab or a loaded resource): not in the scene until it is instantiated.</summary>
        public bool asset;

        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = (Transform)Activator.CreateInstance(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type type in types.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

        internal bool inScene { get { return !destroyed && !transform.root.gameObject.asset; } }

        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                Engine.wake(this);
            }
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.wake(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        // The object itself, then its active children, depth first.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>(components.OfType<T>());
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>());
                }
            }
            return found.ToArray();
        }

        public static GameObject Find(string name)
        {
            // This matches the whole name only, while Unity also accepts a path such as
            // Parent/Child.
            return Engine.live().FirstOrDefault(g => g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return Engine.live().Where(g => g.tag == tag).ToArray();
        }

        internal GameObject copy(Dictionary<Object, Object> map, Transform parent)
        {
            GameObject go = (GameObject)cloneFields();
            go.asset = false;
            go.components = new List<Component>();
            map[this] = go;
            Engine.objects.Add(go);
            foreach (Component component in components)
            {
                Component made = (Component)component.cloneFields();
                made.gameObject = go;
                made.reset();
                go.components.Add(made);
                map[component] = made;
            }
            go.transform = (Transform)map[transform];
            go.transform.parentTransform = parent;
            go.transform.children = transform.children.Select(c => c.gameObject.copy(map, go.transform).transform).ToList();
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal override bool gone { get { return destroyed || gameObject.destroyed; } }

        internal virtual void reset()
        {
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override void reset()
        {
            awoken = false;
            started = false;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.schedule(() => send(methodName), time, this);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.startCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // Calls a message such as Awake or Update; an exception is logged and the frame goes on.
        internal void send(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Vector3 position
        {
            // Parent rotation and scale are ignored here, while Unity's world position applies
            // both.
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public Transform root { get { return parentTransform is null ? this : parentTransform.root; } }

        public int childCount { get { return children.Count; } }

        // Keeps the world position, as Unity does.
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
            Engine.wake(gameObject);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(c => c.name == name);
        }

        public int GetSiblingIndex()
        {
            // A root object gives 0 here, while Unity gives its index among the scene's roots.
            return parentTransform is null ? 0 : parentTransform.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // This throws for a root object here, while Unity reorders scene roots.
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Min(index, parentTransform.children.Count), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public void Rotate(Vector3 eulers)
        {
            // This adds straight to eulerAngles, while Unity composes rotations, which gives
            // different results once more than one axis turns.
            eulerAngles += eulers;
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z));
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
