// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform (2D, turning about z only), with the engine's lifecycle messages sent by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal virtual bool Alive => true;

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || !a.Alive;
            bool bNull = (object)b == null || !b.Alive;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => obj != null;

        /// <summary>
        /// Only GameObjects can be cloned here, a component throws InvalidCastException, while
        /// Unity also clones components and their objects.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            Transform source = ((GameObject)original).transform;
            return Instantiate(original, source.position, source.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = ((GameObject)original).Clone(null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.Wake();
            return clone;
        }

        /// <summary>
        /// Removal is immediate and only GameObjects are accepted, and no OnDestroy is sent; Unity
        /// destroys at the end of the frame, also takes components and sends OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            ((GameObject)obj).Remove();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).Kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool Destroyed;
        internal bool Kept;
        internal bool Prefab;
        private bool _active = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Components.Add(new Transform { gameObject = this });
            Engine.Objects.Add(this);
        }

        public Transform transform => (Transform)Components[0];

        public GameObject gameObject => this;

        public bool activeSelf => _active;

        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal override bool Alive => !Destroyed;

        /// <summary>
        /// Matches the whole name only, unlike Unity, which also reads a name with slashes as a
        /// path.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// No OnEnable is sent on activation, only Awake for scripts not yet awake, while Unity
        /// sends OnEnable.
        /// </summary>
        public void SetActive(bool value)
        {
            if (!value)
            {
                Disable();
            }
            _active = value;
            Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            Components.Add(component);
            Wake();
            return component;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are searched too here, unlike Unity's default, which skips them.
        /// </summary>
        public T GetComponentInChildren<T>() => Tree().SelectMany(g => g.Components.OfType<T>()).FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        // This object and all below it, depth first.
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.Children.ToList())
            {
                foreach (GameObject below in child.gameObject.Tree())
                {
                    yield return below;
                }
            }
        }

        // Awake for every script below that is active and not yet awake; scene objects wait until
        // the whole scene is built, prefabs never wake.
        internal void Wake()
        {
            if (Engine.Building || Prefab)
            {
                return;
            }
            foreach (GameObject go in Tree().Where(g => g.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour script in go.Components.OfType<MonoBehaviour>().ToList())
                {
                    if (!script.Awoken && !go.Destroyed)
                    {
                        script.Awoken = true;
                        script.Send("Awake");
                    }
                }
            }
        }

        private void Disable()
        {
            foreach (GameObject go in Tree().Where(g => g.activeInHierarchy).ToList())
            {
                go.Components.OfType<MonoBehaviour>().Where(m => m.Awoken).ToList().ForEach(m => m.Send("OnDisable"));
            }
        }

        internal void Remove()
        {
            if (Destroyed)
            {
                return;
            }
            Disable();
            foreach (GameObject go in Tree().ToList())
            {
                go.Destroyed = true;
                Engine.Objects.Remove(go);
            }
            transform.parent?.Children.Remove(transform);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, _active = _active };
            copy.transform.parent = parent;
            copy.transform.LocalPosition = transform.LocalPosition;
            copy.transform.LocalAngle = transform.LocalAngle;
            foreach (Component component in Components.Skip(1))
            {
                Component copied = component.Copy();
                copied.gameObject = copy;
                copy.Components.Add(copied);
            }
            transform.Children.ForEach(c => c.gameObject.Clone(copy.transform));
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool Alive => gameObject.Alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.Components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        /// <summary>
        /// Includes inactive children, unlike Unity's default.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => gameObject.Tree().SelectMany(g => g.Components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: setting it sends no OnEnable or OnDisable as Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> Methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal bool Awoken;
        internal bool Started;

        public void Invoke(string methodName, float time)
        {
            Engine.Invokes.Add((this, methodName, Time.time + time));
        }

        /// <summary>
        /// Returns nothing here, unlike Unity, which returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.Awoken = copy.Started = false;
            return copy;
        }

        // Calls the script's own method of that name, private or declared in a base class, if it has one.
        internal void Send(string message, params object[] args)
        {
            (Type, string, int) key = (GetType(), message, args.Length);
            if (!Methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                Methods[key] = method;
            }
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public sealed class Transform : Component
    {
        internal Vector3 LocalPosition;
        internal float LocalAngle;
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;

        private float Angle => LocalAngle + (_parent == null ? 0 : _parent.Angle);

        public Vector3 position
        {
            get { return _parent == null ? LocalPosition : _parent.position + Turn(LocalPosition, _parent.Angle); }
            set { LocalPosition = _parent == null ? value : Turn(value - _parent.position, -_parent.Angle); }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, Angle); }
            set { LocalAngle = value.Angle - (_parent == null ? 0 : _parent.Angle); }
        }

        public Vector3 eulerAngles
        {
            // x and y always read 0 here, and the setter ignores them.
            get { return new Vector3(0, 0, Mathf.Repeat(Angle, 360)); }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                _parent?.Children.Remove(this);
                _parent = value;
                value?.Children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Transform FindChild(string name) => Children.FirstOrDefault(c => c.name == name);

        private static Vector3 Turn(Vector3 v, float degrees)
        {
            float cos = (float)Math.Cos(degrees * Mathf.Deg2Rad);
            float sin = (float)Math.Sin(degrees * Mathf.Deg2Rad);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }
}
