// A plain stand-in for the Unity engine, written for this project's scripts: not Unity's code.
// Host is the host's part: it builds scenes through registered builders (scenes are not written),
// runs frames, holds keys and buttons, and hands in contacts, since nothing detects them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public enum Phase { Enter, Stay, Exit }

    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<(GameObject target, float at)> timers = new List<(GameObject, float)>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static string activeScene = "", pendingScene;
        static float clock;
        // Exceptions from scripts, printed as Unity logs them; the frame goes on.
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void Register(string scene, Action build) => builders[scene] = build;

        // Makes the scene active now: its objects go, and its builder, if any, makes the new ones.
        public static void Load(string scene)
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear();
            timers.Clear();
            doomed.Clear();
            activeScene = scene;
            pendingScene = null;
            // A name with no builder still becomes the active scene and is left empty, unlike
            // Unity, which logs an error and loads nothing for a scene it does not know.
            if (builders.TryGetValue(scene, out Action build)) build();
        }

        public static void Reset()
        {
            Load("");
            held.Clear(); down.Clear(); up.Clear();
            Time.timeScale = 1f;
            Errors.Clear();
        }

        // An asset that fields hold to Instantiate: outside the scene until cloned.
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        public static void Press(KeyCode key) { held.Add(key); down.Add(key); }
        public static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
        public static void PressButton(int button) => Press(Input.Button(button));
        public static void ReleaseButton(int button) => Release(Input.Button(button));

        // "A touches B": every active behaviour on both objects hears of it, with the other object.
        public static void Touch(GameObject a, GameObject b, Phase phase = Phase.Enter, bool trigger = false)
        {
            Deliver(a, b, phase, trigger);
            Deliver(b, a, phase, trigger);
        }

        static void Deliver(GameObject to, GameObject other, Phase phase, bool trigger)
        {
            if (!to.alive || !to.activeInHierarchy) return;
            object arg = trigger ? other.GetComponent<Collider>() ?? new Collider { gameObject = other } : new Collision(other);
            foreach (MonoBehaviour m in to.components.OfType<MonoBehaviour>().ToList())
            {
                if (!m.started) Begin(m);
                Send(m, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
            }
        }

        // One frame of the given seconds, as Unity's loop runs it for these scripts: the physics
        // step first, then Start and Update, so what Update writes is what the frame ends with.
        public static void Step(float seconds, int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.deltaTime = seconds * Time.timeScale;
                clock += Time.deltaTime;
                Physics(Time.deltaTime);
                List<MonoBehaviour> behaviours = Live().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
                foreach (MonoBehaviour m in behaviours.Where(m => !m.started)) Begin(m);
                foreach (MonoBehaviour m in behaviours.Where(m => m.gameObject.activeInHierarchy)) Send(m, "Update");
                foreach (var timer in timers.Where(t => t.at <= clock).ToList())
                {
                    timers.Remove(timer);
                    doomed.Add(timer.target);
                }
                foreach (GameObject o in doomed.ToList()) Remove(o);
                doomed.Clear();
                if (pendingScene != null) Load(pendingScene);
                down.Clear();
                up.Clear();
            }
        }

        static void Physics(float dt)
        {
            foreach (GameObject o in Live())
            {
                Rigidbody rb = o.GetComponent<Rigidbody>();
                if (rb is not null)
                {
                    if (!rb.isKinematic)
                    {
                        rb.velocity += (rb.force * dt + rb.impulse) / rb.mass;
                        o.transform.position += rb.velocity * dt;
                    }
                    rb.force = rb.impulse = Vector3.zero;
                }
                NavMeshAgent agent = o.GetComponent<NavMeshAgent>();
                if (agent is not null)
                {
                    Vector3 gap = agent.destination - o.transform.position;
                    float reach = agent.speed * dt;
                    o.transform.position = gap.magnitude <= reach ? agent.destination : o.transform.position + gap.normalized * reach;
                }
            }
        }

        internal static List<GameObject> Live() =>
            objects.Where(o => !o.transform.root.gameObject.asset && o.activeInHierarchy).ToList();

        static void Begin(MonoBehaviour m)
        {
            // Only Start is sent: Awake and OnEnable are never called here, unlike Unity, which
            // calls both before Start.
            m.started = true;
            Send(m, "Start");
        }

        static void Send(MonoBehaviour m, string message, object arg = null)
        {
            MethodInfo method = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method is null) return;
            try
            {
                // A Start written as an IEnumerator only builds its iterator here, so its body
                // never runs, unlike Unity, which runs such a Start as a coroutine.
                method.Invoke(m, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Console.WriteLine(e.InnerException);
            }
        }

        internal static void Destroy(GameObject target, float t)
        {
            if (t > 0f) timers.Add((target, clock + t));
            else doomed.Add(target);
        }

        static void Remove(GameObject o)
        {
            if (o.destroyed) return;
            foreach (Transform child in o.transform.children.ToList()) Remove(child.gameObject);
            o.transform.SetParent(null, false);
            // No OnDestroy is sent to the object's behaviours, unlike Unity, which calls it on
            // each one when the object is destroyed.
            o.destroyed = true;
            objects.Remove(o);
        }

        // Copies the object, its children and their components; public fields are copied, and
        // references into the copied hierarchy point at the copy.
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(original, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component))
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    object value = field.GetValue(pair.Key);
                    // Non-public fields, even ones marked SerializeField, keep the fresh
                    // instance's values, and a public field holding a list or other non-Object
                    // reference shares the original's instance; Unity copies serialized private
                    // fields and gives the clone its own copy of a serialized list.
                    field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value);
                }
            copy.transform.localPosition = original.transform.position;
            copy.transform.localRotation = original.transform.rotation;
            copy.transform.SetParent(parent, false);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            // Every copy keeps its original's name, unlike Unity, which adds "(Clone)" to the name
            // of the cloned top object.
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Where(c => c is not Transform))
            {
                var made = (Component)Activator.CreateInstance(c.GetType());
                made.gameObject = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode { Space = 32, A = 97, D = 100, S = 115, W = 119 }

    // Downs and ups last one frame; mouse buttons are held as keys past the named ones.
    public static class Input
    {
        public static bool GetKey(KeyCode key) => Host.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Host.up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(Button(button));
        public static bool GetMouseButtonDown(int button) => GetKeyDown(Button(button));
        public static bool GetMouseButtonUp(int button) => GetKeyUp(Button(button));
        internal static KeyCode Button(int button) => (KeyCode)(323 + button);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    // A load takes effect at the end of the frame (Host.Step).
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}
