// Stand-in for the Unity engine: input, screen, GUI, ray casts and the log, as plain state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        // Host: the keys held and the axis values of this frame.
        public static void SetFrame(IEnumerable<string> keys, Dictionary<string, float> axisValues)
        {
            heldBefore = held;
            held = new HashSet<string>(keys);
            axes = axisValues;
        }

        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(string name) => held.Contains(name) && !heldBefore.Contains(name);
        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;
    }

    public static class Screen
    {
        public static bool lockCursor;
        public static int width = 1024, height = 768;
    }

    // Rendering is not rebuilt: each call is kept as a line of text that the host prints and clears.
    public static class GUI
    {
        public static readonly List<string> lines = new List<string>();

        public static void Box(Rect r, string text) => lines.Add(FormattableString.Invariant($"Box {r.x} {r.y} {r.width} {r.height} {text}"));

        public static void DrawTexture(Rect r, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) =>
            lines.Add(FormattableString.Invariant($"DrawTexture {r.x} {r.y} {r.width} {r.height}"));
    }

    public static class Physics
    {
        // True when the ray meets a sphere of the scene within maxDistance; a sphere that holds the start is not met.
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 d = direction * (1 / direction.magnitude);
            foreach (GameObject g in GameObject.scene)
            {
                SphereCollider sphere = g.GetComponent<SphereCollider>();
                if (sphere == null) continue;
                Vector3 toCentre = sphere.transform.position - origin;
                float along = toCentre.x * d.x + toCentre.y * d.y + toCentre.z * d.z;
                float distance = toCentre.magnitude, r2 = sphere.radius * sphere.radius, off2 = distance * distance - along * along;
                if (distance <= sphere.radius || off2 > r2) continue;
                float hit = along - (float)Math.Sqrt(r2 - off2);
                if (hit >= 0 && hit <= maxDistance) return true;
            }
            return false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
