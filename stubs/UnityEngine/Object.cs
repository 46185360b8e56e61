// Stand-in for the Unity engine, not the engine's own code: objects, components, behaviours and the
// transform hierarchy, with only the members that the game's scripts, the host and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        internal virtual bool dead => destroyed;

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Only a GameObject can be destroyed in this stub. A component fails the cast and
            // throws, unlike Unity, where Destroy on a component removes just that component.
            Engine.destroyQueue.Add((GameObject)obj);
        }

        /// <summary>
        /// Keeps the root object of the target, with all its children, over scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject root = target as GameObject ?? ((Component)target).gameObject;
            while (root.transform.parent != null)
            {
                root = root.transform.parent.gameObject;
            }
            root.kept = true;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (a is null)
            {
                return b.dead;
            }
            return b is null && a.dead;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public string tag = "Untagged";

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// A RectTransform among the types becomes the object's transform; the others are added.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type type in components.Where(type => type != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was && !activeInHierarchy)
            {
                Engine.StopRoutines();
            }
            else if (!was && activeInHierarchy)
            {
                Engine.WakeAll();
            }
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            if (component is Behaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
                Engine.WakeAll();
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        /// <summary>
        /// Calls the named method, private ones included, on every MonoBehaviour of the object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                // A behaviour without the method is passed over silently here, unlike Unity, whose
                // SendMessage logs an error when no component receives the message.
                behaviour.Call(methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => !o.destroyed && o.activeInHierarchy && o.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            // An undefined tag gives null in this stub, unlike Unity, which throws.
            return Engine.objects.Find(o => !o.destroyed && o.activeInHierarchy && o.tag == tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        internal override bool dead => destroyed || gameObject.destroyed;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }
    }

    public class Behaviour : Component
    {
        internal bool awoken;

        public bool enabled = true;

        internal virtual void Wake()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool started;

        internal override void Wake()
        {
            Call("Awake");
        }

        /// <summary>
        /// Calls a script's own callback by name; what it throws is logged and counted by the engine.
        /// </summary>
        internal void Call(string methodName, object value = null)
        {
            if (!methods.TryGetValue((GetType(), methodName), out MethodInfo method))
            {
                method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(GetType(), methodName)] = method;
            }
            if (method != null)
            {
                Engine.Guard(() => method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }));
            }
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return Activator.CreateInstance<T>();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute
    {
    }

    public static class Random
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Vector3 eulerAngles;

        public Transform parent { get; private set; }

        public int childCount => children.Count;

        public Vector3 position
        {
            // Only the parent's position is added; its rotation and scale are ignored, unlike
            // Unity, which applies the whole parent transform.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// The direction the object faces, from its pitch (x) and yaw (y).
        /// </summary>
        public Vector3 forward
        {
            get
            {
                double pitch = eulerAngles.x * Math.PI / 180.0, yaw = eulerAngles.y * Math.PI / 180.0;
                return new Vector3((float)(Math.Cos(pitch) * Math.Sin(yaw)), (float)-Math.Sin(pitch), (float)(Math.Cos(pitch) * Math.Cos(yaw)));
            }
        }

        /// <summary>
        /// Keeps the local position, which is then relative to the new parent.
        /// </summary>
        public void SetParent(Transform parent)
        {
            // Because the local position is kept, the world position moves with the new parent.
            // Unity's one-argument SetParent keeps the world position instead.
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            // A root transform gives 0 here, unlike Unity, which gives its index among the scene's
            // root objects.
            return parent == null ? 0 : parent.children.IndexOf(this);
        }

        public void Rotate(Vector3 eulers)
        {
            eulerAngles += eulers;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
