// Stand-in for the Unity engine: physics with spheres only, and the animator, audio, camera and asset
// types the scripts use. Nothing is rendered, animated or played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    // Has no shape: nothing hits it.
    public class MeshCollider : Collider
    {
        public bool convex;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        /// <summary>
        /// With no collider, as in an empty hit, this throws here, where Unity gives null. Unity
        /// also gives the attached Rigidbody's transform when there is one.
        /// </summary>
        public Transform transform { get { return collider.transform; } }
    }

    public class Collision
    {
        public Transform transform;
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    // Keeps its velocity; moves nothing.
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Only Impulse changes velocity in this stub. Unity applies all four modes.
            if (mode == ForceMode.Impulse)
                velocity += force / mass;
        }
    }

    public static class Physics
    {
        static HashSet<Tuple<SphereCollider, SphereCollider>> touching = new HashSet<Tuple<SphereCollider, SphereCollider>>();

        static List<SphereCollider> Spheres()
        {
            return Scene.Active<SphereCollider>().Where(s => s.enabled).ToList();
        }

        // The nearest sphere along the ray, skipping any the ray starts inside.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (SphereCollider s in Spheres())
            {
                Vector3 oc = origin - s.transform.position;
                float c = oc.sqrMagnitude - s.radius * s.radius;
                float b = Vector3.Dot(oc, d);
                if (c <= 0f || b * b - c < 0f)
                    continue;
                float t = -b - (float)Math.Sqrt(b * b - c);
                if (t < 0f || t > maxDistance || (found && t >= hitInfo.distance))
                    continue;
                found = true;
                hitInfo = new RaycastHit { collider = s, point = origin + d * t, distance = t };
            }
            return found;
        }

        // Calls OnTriggerEnter on the scripts of both objects when two spheres, one a trigger, begin
        // to overlap.
        internal static void CheckTriggers()
        {
            List<SphereCollider> spheres = Spheres();
            HashSet<Tuple<SphereCollider, SphereCollider>> now = new HashSet<Tuple<SphereCollider, SphereCollider>>();
            for (int i = 0; i < spheres.Count; i++)
                for (int j = i + 1; j < spheres.Count; j++)
                {
                    SphereCollider a = spheres[i], b = spheres[j];
                    // Unity raises trigger events only when one of the two objects has a
                    // Rigidbody; this stub needs no Rigidbody.
                    if ((a.isTrigger || b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
                        now.Add(Tuple.Create(a, b));
                }
            foreach (Tuple<SphereCollider, SphereCollider> pair in now.Where(p => !touching.Contains(p)))
            {
                foreach (MonoBehaviour s in pair.Item1.gameObject.components.OfType<MonoBehaviour>().Where(Scene.Running))
                    Scene.Call(s, "OnTriggerEnter", pair.Item2);
                foreach (MonoBehaviour s in pair.Item2.gameObject.components.OfType<MonoBehaviour>().Where(Scene.Running))
                    Scene.Call(s, "OnTriggerEnter", pair.Item1);
            }
            touching = now;
        }
    }

    // Keeps its parameters; plays no animation, so no state name matches.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        public bool applyRootMotion;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.ContainsKey(name) && bools[name]; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.ContainsKey(name) ? floats[name] : 0f; }
        public void SetTrigger(string name) { bools[name] = true; }
        public void ResetTrigger(string name) { bools[name] = false; }
        public void SetLayerWeight(int layer, float weight) { weights[layer] = weight; }
        public float GetLayerWeight(int layer) { return weights.ContainsKey(layer) ? weights[layer] : 0f; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get { return 0f; } }
        public bool IsName(string name) { return false; }
    }

    // Plays nothing; prints the clip it would play.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play() { PlayOneShot(clip); }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { Debug.Log("[sound] " + name + " plays " + (clip ? clip.name : "nothing")); }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
    }

    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material material;
    }
}

namespace UnityEngine.AI
{
    // Moves straight toward its destination at speed; there is no navigation mesh.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        /// <summary>
        /// The acceleration is stored but never used here, so the agent moves at full speed at
        /// once, unlike Unity's, which speeds up over time.
        /// </summary>
        public float acceleration = 8f;
        public Vector3 velocity;
        bool stopped, hasDestination;
        Vector3 target;

        public Vector3 destination { get { return hasDestination ? target : transform.position; } }
        public float remainingDistance { get { return Vector3.Distance(transform.position, destination); } }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasDestination = true;
            // This always succeeds in this stub, with no mesh to be off.
            return true;
        }

        public void Stop() { stopped = true; }
        public void Resume() { stopped = false; }

        internal void Move()
        {
            Vector3 way = destination - transform.position;
            if (stopped || way.magnitude == 0f)
                return;
            transform.position = way.magnitude <= speed * Time.deltaTime ? destination : transform.position + way.normalized * speed * Time.deltaTime;
            if (way.x != 0f || way.z != 0f)
                transform.rotation = Quaternion.LookRotation(new Vector3(way.x, 0f, way.z));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }
}
