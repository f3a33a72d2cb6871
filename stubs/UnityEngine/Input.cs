// Stand-in for the Unity engine, not the engine: input that the host sets, and a camera that
// looks straight down on the board's plane y = 0. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        I,
        J,
        K,
        L
    }

    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool anyKeyDown;
        public static Vector3 mousePosition;

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0, 1);
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class Camera : Component
    {
        /// <summary>
        /// A screen point (x, y) lies at world (camera x + x, camera z + y); the ray points down.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 origin = transform.position;
            return new Ray(new Vector3(origin.x + pos.x, origin.y, origin.z + pos.y), new Vector3(0, -1, 0));
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the board's plane y = 0 when the ray points down to it within maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, LayerMask layerMask)
        {
            float distance = ray.direction.y < 0 ? ray.origin.y / -ray.direction.y : -1;
            hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance };
            return distance >= 0 && distance <= maxDistance;
        }
    }
}
