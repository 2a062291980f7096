// Stand-in for Unity's player loop, time and plain box physics. Engine is not Unity's: it is the call
// through which a host (the example, the tests) runs frames, loads a new scene and pauses the app.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed here; in Unity fixedDeltaTime is a settable property whose default is 0.02.
        /// </summary>
        public const float fixedDeltaTime = 0.02f;
        public static float time { get; internal set; }
        /// <summary>
        /// This is always 0.02 s, so every Update sees the same step. In Unity, deltaTime inside
        /// Update is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        /// <summary>Runs fixed 0.02 s frames for that much game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>Destroys every object, as loading a new scene does; the clock and PlayerPrefs go on.</summary>
        public static void UnloadScene()
        {
            objects.ForEach(DestroyNow);
            objects.Clear();
            destroyQueue.Clear();
        }

        /// <summary>A fresh start of the app: no scene, the clock at 0, no input held.</summary>
        public static void Reset()
        {
            UnloadScene();
            frame = 0;
            Time.time = 0;
            Input.Release();
        }

        /// <summary>Sends OnApplicationPause to every live script, as the device does on leaving and coming back.</summary>
        public static void PauseApp(bool pause)
        {
            foreach (MonoBehaviour behaviour in LiveScripts())
            {
                Send(behaviour, "OnApplicationPause", pause);
            }
        }

        /// <summary>The objects in the scene that are switched on.</summary>
        internal static IEnumerable<GameObject> ActiveObjects() => objects.Where(go => go.IsLive && go.activeInHierarchy);

        static List<MonoBehaviour> LiveScripts() => ActiveObjects()
            .SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.awoken && !b.destroyed).ToList();

        static void Frame()
        {
            frame++;
            Time.time = frame * Time.fixedDeltaTime;
            List<MonoBehaviour> scripts = LiveScripts();
            Each(scripts, b => { if (!b.started) { b.started = true; Send(b, "Start"); } }, false);
            // Exactly one FixedUpdate runs per frame here, ahead of the physics step. Unity runs
            // FixedUpdate zero or more times per frame, as much as game time needs.
            Each(scripts, b => Send(b, "FixedUpdate"));
            Physics.Step(ActiveObjects().SelectMany(go => go.components).ToList());
            Each(scripts, b => Send(b, "Update"));
            Each(scripts, RunRoutines);
            Each(scripts, b => Send(b, "LateUpdate"));
            foreach (Object obj in destroyQueue.ToArray())
            {
                DestroyNow(obj);
            }
            destroyQueue.Clear();
            objects.RemoveAll(go => go.destroyed);
        }

        static void Each(List<MonoBehaviour> scripts, Action<MonoBehaviour> action, bool afterStart = true)
        {
            foreach (MonoBehaviour b in scripts)
            {
                if (b.enabled && (b.started || !afterStart) && !b.destroyed && b.gameObject.activeInHierarchy && !b.gameObject.destroyed)
                {
                    action(b);
                }
            }
        }

        static void DestroyNow(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            else if (obj is GameObject go)
            {
                go.components.ForEach(c => c.destroyed = true);
                foreach (Transform child in go.transform)
                {
                    DestroyNow(child.gameObject);
                }
            }
        }

        static void RunRoutines(MonoBehaviour b)
        {
            foreach (MonoBehaviour.Routine routine in b.routines.ToArray())
            {
                if (frame < routine.resumeFrame || Time.time < routine.resumeTime - 0.0001f || !b.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (routine.invokeName != null)
                {
                    routine.resumeTime += routine.repeatRate;
                    Send(b, routine.invokeName);
                }
                else if (!Advance(routine))
                {
                    b.routines.Remove(routine);
                }
            }
        }

        /// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
        internal static bool Advance(MonoBehaviour.Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                return false;
            }
            routine.resumeFrame = frame + 1;
            routine.resumeTime = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }

        /// <summary>Awake for every script that has not had it, once its object is live and active.</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (!go.IsLive || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
            }
            foreach (Transform child in go.transform)
            {
                AwakeTree(child.gameObject);
            }
        }

        /// <summary>Finds a message by name on the script's class and its bases, private ones included.</summary>
        internal static void Send(MonoBehaviour behaviour, string name, object value = null)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                messages[(type, name)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(behaviour, method.GetParameters().Length == 1 ? new[] { value } : null);
                if (result is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Console.Error.WriteLine(e.InnerException);
            }
        }

        /// <summary>Copies a game object with its children and components; fields that pointed inside the
        /// original point at the copy's parts.</summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, copies);
            copy.isPrefab = false;
            foreach (Component component in copies.Values.OfType<Component>())
            {
                for (Type t = component.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object target && copies.TryGetValue(target, out Object inCopy))
                        {
                            field.SetValue(component, inCopy);
                        }
                    }
                }
            }
            AwakeTree(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0])
            {
                tag = original.tag, layer = original.layer, active = original.active, isPrefab = original.isPrefab
            };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                Component componentCopy = (Component)component.Copy();
                componentCopy.gameObject = copy;
                componentCopy.OnCopied();
                copy.components.Add(componentCopy);
                copies[component] = componentCopy;
            }
            foreach (Transform child in original.transform)
            {
                CloneTree(child.gameObject, copy.transform, copies);
            }
            return copy;
        }
    }
}
