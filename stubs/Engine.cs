// Stand-in for the Unity engine (UnityEngine): the frame loop, the contacts that the host reports,
// scene loading and quitting; no renderer, no physics simulation, no sound output.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the stand-in: it runs the frames and reports the contacts that Unity's
    /// physics would find.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroying = new List<GameObject>();
        internal static List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        private static List<Contact> s_contacts = new List<Contact>();
        private static List<(Collider, Collider)> s_triggers = new List<(Collider, Collider)>();

        private class Contact
        {
            public Collider collider, other;
            public Vector3 normal;
            public bool begun, ended;
        }

        /// <summary>
        /// A contact begins; the normal is the one that the first collider is given.
        /// </summary>
        public static void Touch(Collider collider, Collider other, Vector3 normal)
        {
            s_contacts.Add(new Contact { collider = collider, other = other, normal = normal });
        }

        public static void Untouch(Collider collider, Collider other)
        {
            s_contacts.Where(c => c.collider == collider && c.other == other).ToList().ForEach(c => c.ended = true);
        }

        /// <summary>
        /// One collider passes through the other, a trigger.
        /// </summary>
        public static void Trigger(Collider collider, Collider other)
        {
            s_triggers.Add((collider, other));
        }

        /// <summary>
        /// Runs one frame of 1/60 s.
        /// </summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Input.NextFrame();
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            Send("FixedUpdate");

            s_contacts.RemoveAll(c => !c.collider || !c.other);
            foreach (Contact contact in s_contacts.ToList())
            {
                string message = contact.ended ? "OnCollisionExit" : contact.begun ? "OnCollisionStay" : "OnCollisionEnter";
                contact.begun = true;
                Send(contact.collider, message, new Collision(contact.other, contact.normal));
                Send(contact.other, message, new Collision(contact.collider, -contact.normal));
            }
            s_contacts.RemoveAll(c => c.ended);
            foreach ((Collider collider, Collider other) in s_triggers)
            {
                Send(collider, "OnTriggerEnter", other);
                Send(other, "OnTriggerEnter", collider);
            }
            s_triggers.Clear();

            Send("Update");
            foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.behaviour)
                {
                    invoke.behaviour.Send(invoke.method);
                }
            }
            Send("LateUpdate");

            destroying.ForEach(Destroy);
            destroying.Clear();
            objects.RemoveAll(o => o.destroyed);
        }

        /// <summary>
        /// Awake, then OnEnable, for the objects from that index on, which have just entered the scene.
        /// </summary>
        internal static void Enter(int first)
        {
            foreach (GameObject entering in objects.Skip(first).ToList())
            {
                Behaviours(entering).ToList().ForEach(b => b.Send("Awake"));
                Behaviours(entering).ToList().ForEach(b => b.Send("OnEnable"));
            }
        }

        internal static void Clear()
        {
            objects.ForEach(Destroy);
            objects.Clear();
            destroying.Clear();
            invokes.Clear();
            s_contacts.Clear();
            s_triggers.Clear();
        }

        private static IEnumerable<MonoBehaviour> Behaviours(GameObject gameObject = null)
        {
            return (gameObject == null ? objects.ToList() : new List<GameObject> { gameObject })
                .Where(o => o && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>().ToList());
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                behaviour.Send(message);
            }
        }

        private static void Send(Collider collider, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in Behaviours(collider.gameObject))
            {
                behaviour.Send(message, argument);
            }
        }

        private static void Destroy(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.transform.children.ForEach(t => Destroy(t.gameObject));
        }
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60;
        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Tells the host, which ends its loop.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static Dictionary<string, Action> s_builders = new Dictionary<string, Action>();

        /// <summary>
        /// The host registers the code that builds the scene of that name, as a scene file would.
        /// </summary>
        public static void AddScene(string sceneName, Action build)
        {
            s_builders[sceneName] = build;
        }

        /// <summary>
        /// Empties the scene, ends all contacts, builds the named scene and wakes its objects.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.Clear();
            s_builders[sceneName]();
            Engine.Enter(0);
        }
    }
}
