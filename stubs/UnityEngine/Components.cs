// Stand-in for the Unity engine's built-in components: a pinhole Camera, sphere casts against box
// colliders, and Animation, Animator and AudioSource, which keep their state (nothing is drawn or
// heard); Material and Color only as far as TextureBlender names them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.GetComponents<Camera>())
                            if (c.enabled)
                                return c;
                return null;
            }
        }

        float perPixel => MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2) / (Screen.height / 2f);

        Vector3 local(Vector3 p) => new Vector3((p.x - Screen.width / 2f) * perPixel, (p.y - Screen.height / 2f) * perPixel, 1);

        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * local(position));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(l.x / l.z / perPixel + Screen.width / 2f, l.y / l.z / perPixel + Screen.height / 2f, l.z);
        }
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>The distance along the ray at which a sphere of this radius first touches the box, or null.</summary>
        internal float? sweep(Ray ray, float radius)
        {
            var back = Quaternion.Inverse(transform.rotation);
            Vector3 o = back * (ray.origin - transform.position) - center, d = back * ray.direction;
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                // Half sizes grow by the radius, sweeping the sphere as a box, so hits occur near
                // edges and corners that Unity's rounded sweep misses.
                float h = size[i] / 2 + radius;
                if (MathF.Abs(d[i]) < 1e-6f)
                {
                    if (MathF.Abs(o[i]) > h)
                        return null;
                    continue;
                }
                float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
                if (near > far)
                    return null;
            }
            return near;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>A hit for each enabled box collider on an active object that the swept sphere touches ahead of the ray's origin.</summary>
        public static RaycastHit[] SphereCastAll(Ray ray, float radius)
        {
            var hits = new List<RaycastHit>();
            foreach (var go in Engine.objects)
                if (go.activeInHierarchy)
                    foreach (var box in go.GetComponents<BoxCollider>())
                        if (box.enabled && box.sweep(ray, radius) != null)
                            hits.Add(new RaycastHit { collider = box });
            return hits.ToArray();
        }
    }

    public enum PlayMode { StopSameLayer, StopAll }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public string clip;

        public AnimationState this[string name]
        {
            get
            {
                // Any name gets a state here; Unity gives null for a name without a clip.
                if (!states.TryGetValue(name, out var s))
                    states[name] = s = new AnimationState();
                return s;
            }
        }

        public bool Play(string animation)
        {
            // There is no clip check, so this always returns true; Unity returns false when the
            // animation cannot be played.
            clip = animation;
            return true;
        }

        public bool Play(string animation, PlayMode mode) => Play(animation);

        public AnimationState PlayQueued(string animation) => this[animation];
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Does nothing here; Unity stores the parameter's value.
        /// </summary>
        public void SetBool(string name, bool value) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true until Stop; in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Material : Object { }

    public struct Color
    {
        public float r, g, b, a;
    }
}
