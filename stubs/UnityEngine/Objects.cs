// Stand-in for Unity: Object, GameObject, Component, Behaviour and MonoBehaviour, with what Unity
// does for them in a running game: activation, coroutines, invokes, destroy and instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public override string ToString() => $"{name} ({GetType().FullName})";

        // Takes effect at the end of the frame, or after t seconds.
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add(((GameObject)obj, Engine.now + t));

        /// <summary>
        /// A component fails this cast and throws here; Unity copies the component's GameObject and
        /// returns the copy's matching component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = ((GameObject)(Object)original).Clone(null);
            copy.transform.SetPositionAndRotation(position, rotation);
            return (T)(Object)copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating only clears the flag; Unity also calls OnDisable on behaviours that stop
        /// being active.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                foreach (var component in Family().SelectMany(g => g.components).ToList())
                    if (component.isActiveAndEnabled) Engine.Enable(component);
            }
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

        /// <summary>
        /// Only attaches the component; on an active object Unity runs Awake and OnEnable before
        /// returning.
        /// </summary>
        public T AddComponent<T>() where T : Component => (T)Attach((T)Activator.CreateInstance(typeof(T)));

        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy && !g.destroyed);

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // This object and all below it.
        internal IEnumerable<GameObject> Family() => transform.children.ToList().SelectMany(child => child.gameObject.Family()).Prepend(this);

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
            copy.transform.Attach(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (var component in components)
                if (component != transform) copy.Attach(component.Copy());
            foreach (var child in transform.children.ToList()) child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awake, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal bool isActiveAndEnabled => !gameObject.destroyed && gameObject.activeInHierarchy && (!(this is Behaviour behaviour) || behaviour.enabled);

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
        public T GetComponentInParent<T>() where T : class => gameObject.GetComponentInParent<T>();
        public bool CompareTag(string tag) => this.tag == tag;

        // A copy for Instantiate: fields copied, new to the engine.
        internal Component Copy()
        {
            // References keep pointing at the original's objects, and lists are shared; Unity's
            // Instantiate redirects references inside the copied hierarchy to the copies.
            var copy = (Component)MemberwiseClone();
            copy.awake = copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool wasEnabled = isEnabled;
                isEnabled = value;
                if (!wasEnabled && isActiveAndEnabled) Engine.Enable(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(new Coroutine(this, routine));

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));

        public void StopCoroutine(Coroutine routine) => routine.done = true;

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, at = Engine.now + time, every = repeatRate });

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    // A running coroutine: a stack of iterators, the innermost on top.
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        internal bool done;
        double resumeAt;
        int lastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }

        internal bool ready => Engine.frame > lastFrame && Engine.Due(resumeAt);

        // Runs to the next yield: null waits a frame, WaitForSeconds its time, an IEnumerator runs nested.
        internal void Step()
        {
            lastFrame = Engine.frame;
            while (!done && routines.Count > 0)
            {
                var routine = routines.Peek();
                bool more;
                try { more = routine.MoveNext(); }
                catch (Exception e) { Console.WriteLine(e); break; }
                if (!more) routines.Pop();
                else if (routine.Current is IEnumerator nested) routines.Push(nested);
                else
                {
                    // A yielded Coroutine only waits a frame here; Unity waits for it to finish.
                    if (routine.Current is WaitForSeconds wait) resumeAt = Engine.now + wait.seconds;
                    return;
                }
            }
            done = true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored; Unity adds the required component.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}
