// Stand-in for the Unity engine: Object, GameObject and the component classes the game's scripts use.
// Not the engine: only the members that src/ and stubs/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object counts as null, as in Unity.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return !a || !b ? !a && !b : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Clone(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            Scene.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Scene.Active<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Scene.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && inScene && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component
        {
            // Nothing runs Awake during this call. In Unity, adding a script to an active object
            // runs its Awake before AddComponent returns.
            return (T)Attach(Activator.CreateInstance<T>());
        }

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour)
                Scene.scripts.Add((MonoBehaviour)c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public T GetComponentInParent<T>()
        {
            T found = default(T);
            for (Transform t = transform; t != null && found == null; t = t.parent)
                found = t.gameObject.GetComponent<T>();
            return found;
        }

        public T[] GetComponentsInChildren<T>()
        {
            // Components on inactive children are included here, whereas Unity's
            // GetComponentsInChildren without includeInactive leaves out inactive objects.
            return components.Where(c => !c.destroyed).OfType<T>()
                .Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag no active object carries gives null here; Unity throws when the tag is not
            // defined in its tag manager.
            return Scene.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        // Copies this object, its components (array fields copied, not shared) and its children.
        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.active = active;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components.Where(c => !(c is Transform)))
                copy.Attach(c.Copy());
            foreach (Transform child in transform)
                child.gameObject.Clone(copy.transform);
            return copy;
        }

        internal void Kill()
        {
            destroyed = true;
            foreach (Component c in components)
                c.destroyed = true;
            foreach (Transform child in transform)
                child.gameObject.Kill();
            if (transform.parent != null)
                transform.parent.children.Remove(transform);
            Scene.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        internal Component Copy()
        {
            Component c = (Component)MemberwiseClone();
            for (Type t = GetType(); t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) is Array)
                        f.SetValue(c, ((Array)f.GetValue(c)).Clone());
            MonoBehaviour script = c as MonoBehaviour;
            if (script != null)
                script.awoken = script.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// In this stub enabled is a plain field, so setting it calls nothing, whereas Unity's
        /// enabled property can call OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Scene.coroutines.Add(c);
            Scene.Advance(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Scene.Method(GetType(), methodName).Invoke(this, null));
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Scene.coroutines.Where(c => c.owner == this && c.routine == routine))
                c.stopped = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Scene.coroutines.Where(c => c.owner == this))
                c.stopped = true;
        }

        public void Invoke(string methodName, float time)
        {
            Scene.invokes.Add(new Invocation { owner = this, method = methodName, due = Time.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            Scene.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;
        internal bool stopped;
    }

    class Invocation
    {
        internal MonoBehaviour owner;
        internal string method;
        internal float due;
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            // Parent scale is ignored here, while Unity's world position also applies the parents'
            // scale to localPosition.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void LookAt(Transform target)
        {
            if (target != null)
                LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            if ((worldPosition - position).sqrMagnitude > 0f)
                rotation = Quaternion.LookRotation(worldPosition - position);
        }

        /// <summary>
        /// Only direct children are matched, by exact name; Unity's Transform.Find also accepts
        /// slash-separated paths.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }
}
