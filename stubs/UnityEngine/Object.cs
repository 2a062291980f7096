// Stand-in for Unity: objects, game objects, components and the transform tree, as far as src/ calls them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be copied here; a component gives null to Clone. Unity also
        /// accepts a component and returns the matching component on the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone(original as GameObject);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Engine.Clone(original as GameObject);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)(Object)copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        internal Object Copy() => (Object)MemberwiseClone();
    }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        /// <summary>Stand-in only: marks an asset, as a prefab file is in Unity. It and its children get no
        /// messages; Instantiate puts a live copy in the scene.</summary>
        public bool isPrefab;
        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; }

        public GameObject(string name = "GameObject", params Type[] componentTypes)
        {
            this.name = name;
            bool isRect = Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0;
            transform = isRect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type type in componentTypes)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsLive => !destroyed && !transform.root.gameObject.isPrefab;

        /// <summary>Switching an object off stops the coroutines of its scripts and its children's.</summary>
        public void SetActive(bool value)
        {
            // Unlike Unity, no OnEnable or OnDisable message is sent when the object is switched
            // on or off.
            active = value;
            Engine.AwakeTree(this);
            if (!value)
            {
                StopCoroutines();
            }
        }

        void StopCoroutines()
        {
            foreach (Component component in components)
            {
                (component as MonoBehaviour)?.routines.RemoveAll(routine => routine.steps != null);
            }
            foreach (Transform child in transform)
            {
                child.gameObject.StopCoroutines();
            }
        }

        public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.AwakeTree(this);
            return component;
        }

        /// <summary>Calls the named method, private ones included, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.destroyed)
                {
                    Engine.Send(behaviour, methodName, value);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        /// <summary>Clears what a copy made by Instantiate must not share with its original.</summary>
        internal virtual void OnCopied() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Routine> routines = new List<Routine>();

        internal class Routine
        {
            public IEnumerator steps;
            public string invokeName;
            public float repeatRate;
            public float resumeTime;
            public int resumeFrame;
        }

        internal override void OnCopied()
        {
            awoken = started = false;
            routines = new List<Routine>();
        }

        /// <summary>Runs to the first yield now; resumes after `yield return null` next frame and after
        /// WaitForSeconds once that much game time has passed.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Returns nothing here, where Unity returns a Coroutine handle that can later be
            // passed to StopCoroutine.
            Routine entry = new Routine { steps = routine };
            if (Engine.Advance(entry))
            {
                routines.Add(entry);
            }
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            routines.Add(new Routine { invokeName = methodName, repeatRate = repeatRate, resumeTime = Time.time + time });
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 keptPosition = position;
                Quaternion keptRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = keptPosition;
                rotation = keptRotation;
            }
        }

        public Transform root => parentTransform is null ? this : parentTransform.root;

        public Vector3 position
        {
            // The parent's scale is left out here. In Unity a parent's scale also stretches the
            // child's local position, so positions under a scaled parent differ.
            get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Matches only a direct child by its exact name. Unity's Find also takes a path such as
        /// a/b through nested children.
        /// </summary>
        public Transform FindChild(string name) => children.Find(child => child.gameObject.name == name);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    /// <summary>A UI element's rectangle: position and sizeDelta in screen pixels.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        internal bool Contains(Vector3 point) =>
            Math.Abs(point.x - position.x) <= sizeDelta.x / 2 && Math.Abs(point.y - position.y) <= sizeDelta.y / 2;
    }
}
