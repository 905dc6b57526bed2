// Stand-in for the Unity engine, not the engine: only the UnityEngine members that the scripts in
// src/ call, each doing its work plainly. It draws nothing, plays no sound and runs no animation
// clips; Host.cs holds the frame loop that the engine would run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                foreach (var component in gameObject.components) component.destroyed = true;
                foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>()) behaviour.Send("OnDestroy");
            }
        }

        /// <summary>
        /// Clones the object with copies of its components, named "name(Clone)" and placed at
        /// position. The clone's behaviours start before their first Update.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            return new GameObject(original, position);
        }

        /// <summary>
        /// A destroyed object compares equal to null, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed;
            bool bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        /// <summary>
        /// A new object with a Transform, in the loaded scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.Add(this);
        }

        internal GameObject(GameObject original, Vector3 position)
        {
            name = original.name + "(Clone)";
            active = original.active;
            foreach (var component in original.components)
            {
                var copy = component.Copy();
                copy.gameObject = this;
                components.Add(copy);
            }
            transform.position = position;
            Host.Add(this);
        }

        public Transform transform => GetComponent<Transform>();
        /// <summary>
        /// The stand-in has no parents, so this is the object's own active flag.
        /// </summary>
        public bool activeInHierarchy => active && !destroyed;
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// An active object of the loaded scene with exactly this name, else null.
        /// </summary>
        public static GameObject Find(string name) =>
            Host.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    /// <summary>
    /// The engine sends the messages a script declares, public or private, by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool started;

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)MemberwiseClone();
            copy.started = false;
            return copy;
        }

        internal void Send(string message, params object[] args)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    /// <summary>
    /// Nothing is drawn, so rotations are carried and ignored.
    /// </summary>
    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Input
    {
        internal static HashSet<string> down = new HashSet<string>();
        /// <summary>
        /// True only in the frame in which the key went down.
        /// </summary>
        public static bool GetKeyDown(string name) => down.Contains(name);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => source.Next(minInclusive, maxExclusive);
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// At the end of the frame the behaviours get OnApplicationQuit and the frame loop ends.
        /// </summary>
        public static void Quit() => Host.quitting = true;
    }

    /// <summary>
    /// Plays no clips: the host names the state that layer 0 is in, and the triggers set stay
    /// recorded until the host consumes them.
    /// </summary>
    public class Animator : Component
    {
        public string state = "";
        public HashSet<string> triggers = new HashSet<string>();
        public void SetTrigger(string name) => triggers.Add(name);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;
        internal AnimatorStateInfo(string state) => this.state = state;
        public bool IsName(string name) => state == name;
    }

    /// <summary>
    /// A blank placeholder that only has a name.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    /// <summary>
    /// Falls under gravity, frame by frame. A clone starts at rest.
    /// </summary>
    public class Rigidbody2D : Component
    {
        internal float fallSpeed;

        internal override Component Copy()
        {
            var copy = (Rigidbody2D)MemberwiseClone();
            copy.fallSpeed = 0f;
            return copy;
        }
    }

    /// <summary>
    /// A box of the given size around its object. Only trigger areas are simulated: a body that
    /// falls into one through its top gets OnTriggerEnter2D.
    /// </summary>
    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 size;

        internal bool Meets(Vector3 from, Vector3 to)
        {
            var top = transform.position.y + size.y / 2;
            return Math.Abs(to.x - transform.position.x) <= size.x / 2 && from.y > top && to.y <= top;
        }
    }
}
