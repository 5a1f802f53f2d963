// Stand-in for the Unity engine (UnityEngine): the object model the game scripts use, Object,
// GameObject, Component, Transform and MonoBehaviour, with Unity's member names.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only GameObjects can be passed here; a component throws InvalidCastException in this
        /// stub, whereas Unity copies the component's whole object and returns the copied
        /// component.
        /// </summary>
        public static Object Instantiate(Object original) => Engine.Copy((GameObject)original);

        public static Object[] FindObjectsOfType(System.Type type) =>
            Engine.Live().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray<Object>();

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            if (go.transform.parent != null)
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects: " + go.name);
            else
                go.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, kept, destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.Created(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

        /// <summary>
        /// Names are compared whole, so a path containing '/' matches nothing unless an object is
        /// named that way; Unity's Find walks such a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();

        public void SetActive(bool value) => Engine.SetActive(this, value);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            Engine.Added(c);
            return c;
        }

        public void SendMessage(string methodName, object value = null) => Engine.Send(this, methodName, value);

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public AudioSource audio => GetComponent<AudioSource>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        // Instantiate copies components with their fields; the engine's own state starts afresh.
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public enum Space { World, Self }

    public sealed class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // World position is the parent's position plus the local one, ignoring the parent's
            // rotation and scale, which Unity applies.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            // Reparenting keeps localPosition, so the world position moves; Unity's parent setter
            // keeps the world position instead.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Only direct children are searched, by exact name; Unity's Transform.Find also accepts a
        /// path.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);
        public void Translate(Vector3 translation) => position += translation;

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            var turn = Quaternion.Euler(xAngle, yAngle, zAngle);
            rotation = relativeTo == Space.World ? turn * rotation : rotation * turn;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enabledNow, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

        internal override Component Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.awoken = copy.enabledNow = copy.started = false;
            return copy;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float until;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
