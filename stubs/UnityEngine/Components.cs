// A plain stand-in for the Unity engine, written for this project's scripts: not Unity's code.
// No rendering, sound or collision detection: what the scripts set is kept where a run can read it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    // Forces (times the frame's time) and impulses go into the velocity over the mass in the next
    // physics step (Host.Step); no gravity.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float mass = 1f;
        internal Vector3 force, impulse;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) impulse += f;
            else force += f;
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        // No torque: the body has no spin.
        public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(f, mode);
        public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * f, mode);
        public bool IsSleeping() => velocity == Vector3.zero;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class SpringJoint : Component
    {
        public float maxDistance;
    }

    // The other object of a contact that the host hands in.
    public class Collision
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        internal Collision(GameObject other) { gameObject = other; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        readonly List<AudioClip> log = new List<AudioClip>();
        public IReadOnlyList<AudioClip> played => log;
        public void PlayOneShot(AudioClip clip) => log.Add(clip);
    }

    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly HashSet<string> keywords = new HashSet<string>();
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.GetValueOrDefault(name);
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    public class MeshRenderer : Component
    {
        Material own;
        public Material material => own ??= new Material();
    }

    public class Animator : Component
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.GetValueOrDefault(name);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.AI
{
    // Moves straight toward its destination at its speed in the frame's physics step: no navmesh.
    public class NavMeshAgent : Component
    {
        public Vector3 destination;
        public float speed = 3.5f;
    }
}
