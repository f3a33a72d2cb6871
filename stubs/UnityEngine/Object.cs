// Stand-in for the Unity engine, not the engine: scene objects, components and their copies, as
// far as the game's scripts and the host use them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the object with each component copied field by field; references to the
        /// original's own object and components are pointed at the copy's.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.SetActive(original.activeSelf);
            copy.components.Clear();
            var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = copy };
            foreach (Component component in original.components)
            {
                // Here the clone shares any array or List with the original, and child objects are
                // not copied. Unity's Instantiate gives the copy its own arrays and children.
                Component clone = (Component)component.MemberwiseClone();
                clone.started = false;
                copies[component] = clone;
                copy.components.Add(clone);
            }
            foreach (Component clone in copy.components)
            {
                for (Type type = clone.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(clone) is object value && copies.TryGetValue(value, out object mapped))
                        {
                            field.SetValue(clone, mapped);
                        }
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.parent = parent;
            return copy;
        }

        /// <summary>
        /// The object leaves the scene at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.destroyed = true;
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.objects.Where(o => o.activeSelf && !o.destroyed).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            AddComponent<Transform>();
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// As the engine's serializer does, public array and List fields left null start empty.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable runs in this stub; Unity calls them as soon as a component is
            // added to an active object.
            T component = new T { gameObject = this };
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                if (field.GetValue(component) != null)
                {
                    continue;
                }
                if (type.IsArray)
                {
                    field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(component, Activator.CreateInstance(type));
                }
            }
            components.Add(component);
            return component;
        }

        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                // A component without the method is skipped silently here; Unity's SendMessage
                // logs an error when no component receives the message.
                Engine.Call(component, methodName);
            }
        }
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// A plain field in this stub, so a parent's moves don't carry its children. In Unity, a
        /// child's world position follows its parent.
        /// </summary>
        public Transform parent;

        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }
    }
}
