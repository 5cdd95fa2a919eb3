// Stand-in for the game engine's core (UnityEngine): objects, components and behaviours, the frame
// loop (Start, Update, coroutines, Invoke, Destroy, scene loads) and the scene build list that the
// host fills. It is not the engine: no rendering, physics or input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// There is no == override in this stub, so a destroyed object does not compare equal to null
    /// as it does in Unity.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// No OnDestroy message is ever sent in this stub, unlike Unity.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.destroyed.Add(obj);
            }
        }

        public static T FindObjectOfType<T>()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).FirstOrDefault();
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
            {
                Engine.Activate(this, value);
            }
        }

        public void SendMessage(string methodName, object value = null)
        {
            object[] args = value == null ? new object[0] : new[] { value };
            // This stub also sends to behaviours on an inactive object and logs a missing receiver
            // as a plain message. Unity sends no messages to inactive objects and reports a
            // missing receiver as an error.
            if (!GetComponents<MonoBehaviour>().Select(b => b.Send(methodName, args)).ToList().Contains(true))
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled here sends no OnEnable or OnDisable, unlike Unity, where switching a
        /// behaviour does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.routines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>
        /// Stops only the coroutine that was started with this same enumerator instance.
        /// </summary>
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in Engine.routines.Where(c => c.owner == this && c.routine == routine))
            {
                coroutine.done = true;
            }
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Invocation { owner = this, method = methodName, time = Time.time + time });
        }

        // Messages are found by name, private ones too, as the engine does.
        internal bool Send(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters().Length != args.Length)
            {
                return false;
            }
            try
            {
                method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
            return true;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        int frame;
        float until;

        internal bool ready
        {
            get
            {
                object current = routine.Current;
                if (current is WaitForSeconds)
                {
                    return Time.time >= until - Engine.epsilon;
                }
                return Time.frameCount > frame && !(current is WaitWhile busy && busy.predicate());
            }
        }

        internal void Step()
        {
            frame = Time.frameCount;
            try
            {
                done |= !routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                done = true;
            }
            if (!done && routine.Current is WaitForSeconds wait)
            {
                until = Time.time + wait.seconds;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitWhile
    {
        internal readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    class Invocation
    {
        internal MonoBehaviour owner;
        internal string method;
        internal float time;
    }

    public class AsyncOperation
    {
        internal int sceneBuildIndex;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// Host side: the build list, one frame of the loop, and the current scene's objects.
    /// </summary>
    public static class Engine
    {
        internal const float epsilon = 0.0001f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyed = new List<Object>();
        internal static List<(string name, Action build)> buildList = new List<(string, Action)>();
        internal static int scene = -1, pendingScene = -1;
        internal static AsyncOperation loading;
        static bool building;

        /// <summary>
        /// Sets the build list (index, name, builder) and loads scene 0 at once.
        /// </summary>
        public static void Boot(params (string name, Action build)[] scenes)
        {
            buildList = scenes.ToList();
            Load(0);
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.time = Time.frameCount * Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && Runs(behaviour))
                {
                    behaviour.Send("Update");
                }
            }
            foreach (Coroutine coroutine in routines.ToList())
            {
                if (!coroutine.done && coroutine.ready)
                {
                    coroutine.Step();
                }
            }
            routines.RemoveAll(c => c.done);
            foreach (Invocation invocation in invokes.Where(i => Time.time >= i.time - epsilon).ToList())
            {
                invokes.Remove(invocation);
                invocation.owner.Send(invocation.method);
            }
            foreach (Object obj in destroyed.ToList())
            {
                if (obj is Component component)
                {
                    component.gameObject.components.Remove(component);
                }
                else if (obj is GameObject go && objects.Contains(go))
                {
                    Remove(go);
                }
            }
            destroyed.Clear();
            if (loading != null && loading.progress < 0.9f)
            {
                // Progress rises by a fixed 0.3 at the end of each frame (0.3, 0.6, 0.9), and the
                // scene loads at the end of the frame after that; in Unity the pace follows the
                // real loading.
                loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
            }
            else if (loading != null)
            {
                Load(loading.sceneBuildIndex);
            }
            else if (pendingScene >= 0)
            {
                Load(pendingScene);
            }
        }

        // A snapshot: each behaviour is checked with Runs when its turn comes, as the pass may
        // switch objects on or off.
        static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy && objects.Contains(behaviour.gameObject);
        }

        // Fires OnEnable or OnDisable on the object and its active children; disabling ends their
        // coroutines and invokes.
        internal static void Activate(GameObject go, bool active)
        {
            if (building)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>().Where(b => b.enabled))
            {
                if (!active)
                {
                    routines.ForEach(c => c.done |= c.owner == behaviour);
                    invokes.RemoveAll(i => i.owner == behaviour);
                }
                behaviour.Send(active ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in go.transform.children.Where(c => c.gameObject.activeSelf).ToList())
            {
                Activate(child.gameObject, active);
            }
        }

        static void Remove(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                Activate(go, false);
            }
            go.transform.SetParent(null);
            List<Transform> all = new List<Transform> { go.transform };
            for (int i = 0; i < all.Count; i++)
            {
                all.AddRange(all[i].children);
            }
            objects.RemoveAll(o => all.Contains(o.transform));
        }

        static void Load(int index)
        {
            if (loading != null)
            {
                loading.progress = 1;
                loading.isDone = true;
            }
            loading = null;
            pendingScene = -1;
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            destroyed.Clear();
            scene = index;
            building = true;
            // No Awake message is sent in this stub, unlike Unity, where Awake runs on load before
            // OnEnable.
            buildList[index].build();
            building = false;
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && o.activeSelf).ToList())
            {
                Activate(root, true);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name
        {
            get { return Engine.buildList[buildIndex].name; }
        }

        public int buildIndex { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            return Engine.objects.Where(o => o.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.scene };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            int index = Engine.buildList.FindIndex(s => s.name == sceneName);
            if (index < 0)
            {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded: it is not in the build list");
                return;
            }
            LoadScene(index);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.loading = new AsyncOperation { sceneBuildIndex = sceneBuildIndex };
            return Engine.loading;
        }
    }
}
