// Stand-in for the Unity engine's player loop, not the engine: the host side that the example
// program and the tests drive. It registers how each scene is built, runs frames and hands in
// keys and heard phrases.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Windows.Speech;

namespace UnityStandIn
{
    public static class Host
    {
        private const float gravity = 9.81f;
        private static readonly List<GameObject> objects = new List<GameObject>();
        internal static string pendingScene;
        internal static bool quitting;

        /// <summary>
        /// How each scene name is built: the builder creates the scene's objects.
        /// </summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string Scene { get; private set; }
        public static bool HasQuit { get; private set; }
        /// <summary>
        /// The loaded scene's objects that are not destroyed.
        /// </summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => o != null);

        /// <summary>
        /// The first component of this type on an active object of the loaded scene, else null.
        /// </summary>
        public static T Get<T>() where T : Component =>
            Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

        internal static void Add(GameObject gameObject) => objects.Add(gameObject);

        public static void Load(string name)
        {
            foreach (var gameObject in objects) UnityEngine.Object.Destroy(gameObject);
            objects.Clear();
            pendingScene = null;
            quitting = false;
            HasQuit = false;
            Scene = name;
            Scenes[name]();
        }

        public static void Hear(string phrase) => PhraseRecognizer.Hear(phrase);

        /// <summary>
        /// One frame: Start for behaviours that have not started, the fall of rigid bodies, Update,
        /// then a quit or a scene load that the frame asked for. True when it loaded a scene.
        /// </summary>
        public static bool Frame(float deltaTime, params string[] keysDown)
        {
            Time.deltaTime = deltaTime;
            Input.down = new HashSet<string>(keysDown);
            var behaviours = Behaviours();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            Fall(deltaTime);
            foreach (var behaviour in behaviours)
            {
                if (behaviour.gameObject.activeInHierarchy) behaviour.Send("Update");
            }
            if (quitting)
            {
                foreach (var behaviour in Behaviours()) behaviour.Send("OnApplicationQuit");
                HasQuit = true;
            }
            else if (pendingScene != null)
            {
                Load(pendingScene);
                return true;
            }
            objects.RemoveAll(o => o == null);
            return false;
        }

        private static List<MonoBehaviour> Behaviours() =>
            Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        private static void Fall(float deltaTime)
        {
            var areas = Objects.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null && c.isTrigger).ToList();
            var bodies = Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList();
            foreach (var body in bodies)
            {
                var before = body.transform.position;
                body.fallSpeed += gravity * deltaTime;
                body.transform.position = new Vector3(before.x, before.y - body.fallSpeed * deltaTime, before.z);
                foreach (var area in areas.Where(a => a.Meets(before, body.transform.position)))
                {
                    foreach (var behaviour in body.gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        behaviour.Send("OnTriggerEnter2D", area);
                    }
                }
            }
        }
    }
}
