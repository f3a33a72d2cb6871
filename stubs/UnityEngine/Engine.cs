// Stand-in for the Unity engine, not the engine: the frame loop and scene loading that the host
// drives. It draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        public static int scene { get; private set; }

        /// <summary>
        /// An asset: the frame loop never runs it, but Instantiate's copy of it is a scene object.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        public static void Load(int index)
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
            }
            objects.Clear();
            scene = index;
            scenes[index]();
        }

        /// <summary>
        /// Runs one frame: Start once on each component of each active object, then Update on
        /// each; then time moves on, the key press ends and destroyed objects leave the scene.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            foreach (Component component in Active().Where(c => !c.started))
            {
                component.started = true;
                Call(component, "Start");
            }
            foreach (Component component in Active().Where(c => c.started))
            {
                Call(component, "Update");
            }
            Time.time += seconds;
            Input.anyKeyDown = false;
            objects.RemoveAll(o => o.destroyed);
        }

        private static List<Component> Active()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();
        }

        internal static void Call(Component component, string methodName)
        {
            var key = (component.GetType(), methodName);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                method = methods[key] = key.Item1.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            }
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Load(sceneBuildIndex);
        }
    }
}
