// Stand-in for the Unity engine (UnityEngine): the built-in components and attributes that the
// scripts use; no renderer, no physics simulation, no sound output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        VelocityChange = 2
    }

    /// <summary>
    /// Holds a velocity that only AddForce changes; nothing moves the object by it.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force;
        }
    }

    /// <summary>
    /// Keeps the values and the triggers set; plays no animation.
    /// </summary>
    public class Animator : Component
    {
        public Dictionary<string, object> values = new Dictionary<string, object>();
        public List<string> triggers = new List<string>();

        public void SetBool(string name, bool value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    /// <summary>
    /// Records each clip played; makes no sound.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public List<AudioClip> played = new List<AudioClip>();

        public void Play() => played.Add(clip);
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;

        internal Collision(Collider collider, Vector3 normal)
        {
            this.collider = collider;
            contacts = new[] { new ContactPoint { normal = normal } };
        }
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
