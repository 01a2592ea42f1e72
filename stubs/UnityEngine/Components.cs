// Stand-in for the Unity engine: camera, sphere physics, audio, particles, rendering state and UI,
// with only what src/ calls and what the host reads back. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1
    }

    public class Camera : Behaviour
    {
        // An orthographic mapping: pixels from the screen's centre times a units-per-pixel scale.
        const float ScreenWidth = 800;
        const float ScreenHeight = 600;
        const float UnitsPerPixel = 0.025f;

        public DepthTextureMode depthTextureMode;

        // The enabled camera tagged "MainCamera" on an active scene object.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && camera != null && camera.enabled && Engine.Live(go))
                        return camera;
                }
                return null;
            }
        }

        // z is the distance along the camera's forward.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - ScreenWidth / 2) * UnitsPerPixel, (position.y - ScreenHeight / 2) * UnitsPerPixel, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / UnitsPerPixel + ScreenWidth / 2, local.y / UnitsPerPixel + ScreenHeight / 2, local.z);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        // Local to the transform that holds the collider.
        public Vector3 center;
        public float radius = 0.5f;
    }

    public static class Physics
    {
        // Lets gears that touch exactly on the grid count.
        const float ContactTolerance = 0.01f;

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> hits = new List<Collider>();
            foreach (GameObject go in Engine.objects)
                if (Engine.Live(go))
                    foreach (Component c in go.components)
                    {
                        SphereCollider s = c as SphereCollider;
                        if (s == null || !s.enabled)
                            continue;
                        Vector3 d = go.transform.position + go.transform.rotation * s.center - position;
                        if (Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z) <= radius + s.radius + ContactTolerance)
                            hits.Add(s);
                    }
            return hits.ToArray();
        }
    }

    public class AudioSource : Behaviour
    {
        // How many times Play was called, for the host to read.
        public int playCount;

        public void Play()
        {
            playCount++;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
        public static bool pause;
    }

    public class Canvas : Behaviour
    {
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.ContainsKey(name) ? floats[name] : 0f;
        }
    }

    public class Renderer : Component
    {
        Material own;

        // The renderer's own copy.
        public Material material { get { return own ?? (own = new Material()); } }
    }

    public class ParticleSystem : Component
    {
        public bool loop;
        public float duration = 1;
        float wokeAt;

        // True while it loops, else for its duration after it woke.
        public bool IsAlive()
        {
            return loop || Time.time < wokeAt + duration;
        }

        internal override void Awaken()
        {
            wokeAt = Time.time;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
