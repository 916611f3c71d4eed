// Stand-in for the Unity engine (the player loop and scene registry): lifecycle, messages, invokes, coroutines, destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The one process-wide scene. Lists keep creation order and may hold destroyed entries until the
    /// end of the frame (check `destroyed`).
    /// </summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static double time;
        internal static float deltaTime;
        internal static int frame;
        internal static string sceneName = "";

        private static bool inStep;
        private static bool inEndOfFrame;
        private static string pendingScene;
        private static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroys = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Tolerance for time comparisons (frame times are float steps summed).</summary>
        private const double Eps = 1e-5;

        private sealed class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float rate;
            internal int frame;
        }

        /// <summary>All live components of type T (on active or inactive objects), in creation order.</summary>
        internal static IEnumerable<T> LiveComponents<T>() where T : class
        {
            foreach (Component c in components.ToArray())
            {
                T t = c as T;
                if (t != null && !c.destroyed)
                {
                    yield return t;
                }
            }
        }

        /// <summary>The named method declared by the runtime type or its nearest base (not the engine's), or null.</summary>
        internal static MethodInfo FindMessage(Type type, string name)
        {
            MethodInfo found;
            if (messageCache.TryGetValue((type, name), out found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            messageCache[(type, name)] = found;
            return found;
        }

        /// <summary>Calls the message if the behaviour declares it; exceptions are logged and swallowed.</summary>
        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMessage(mb.GetType(), name);
            if (m != null)
            {
                Call(mb, m, arg);
            }
        }

        private static void Call(MonoBehaviour mb, MethodInfo m, object arg)
        {
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
                object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
                IEnumerator routine = result as IEnumerator;
                if (routine != null)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Sends a message to every MonoBehaviour of an active object (enabled or not, as Unity does).</summary>
        internal static void SendToObject(GameObject go, string name, object arg = null)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed)
                {
                    Send(mb, name, arg);
                }
            }
        }

        private static void Awaken(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake");
            if (!mb.destroyed && mb.isEnabled && mb.gameObject.activeInHierarchy)
            {
                Send(mb, "OnEnable");
            }
            startQueue.Add(mb);
        }

        internal static void OnAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && c.gameObject.activeInHierarchy)
            {
                Awaken(mb);
            }
            else if (c is ParticleSystem && c.gameObject.activeInHierarchy)
            {
                ((ParticleSystem)c).Play();
            }
        }

        /// <summary>go has just become active in the hierarchy: Awake (first time) or OnEnable down its active subtree.</summary>
        internal static void OnActivated(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is ParticleSystem && !c.destroyed && go.activeInHierarchy)
                {
                    ((ParticleSystem)c).Play();
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (!mb.awoken)
                {
                    Awaken(mb);
                }
                else if (mb.isEnabled)
                {
                    Send(mb, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.active)
                {
                    OnActivated(child.gameObject);
                }
            }
        }

        /// <summary>go has just become inactive in the hierarchy: OnDisable, and its coroutines stop.</summary>
        internal static void OnDeactivated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                {
                    continue;
                }
                if (mb.awoken && mb.isEnabled)
                {
                    Send(mb, "OnDisable");
                }
                StopCoroutines(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.active)
                {
                    OnDeactivated(child.gameObject);
                }
            }
        }

        internal static void OnReparented(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (!wasActive && now)
            {
                OnActivated(go);
            }
            else if (wasActive && !now)
            {
                OnDeactivated(go);
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                Send(mb, mb.isEnabled ? "OnEnable" : "OnDisable");
            }
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (obj != null)
            {
                destroys.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null)
            {
                DestroyGameObject(go);
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (c != null)
            {
                DestroyComponent(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children)
            {
                CollectTree(child.gameObject, into);
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree)
            {
                if (!g.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && mb.awoken && mb.isEnabled)
                    {
                        Send(mb, "OnDisable");
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && mb.awoken)
                    {
                        Send(mb, "OnDestroy");
                    }
                }
            }
            Transform p = go.transform.parentTransform;
            if (!ReferenceEquals(p, null))
            {
                p.children.Remove(go.transform);
                go.transform.parentTransform = null;
            }
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        StopCoroutines(mb);
                    }
                }
            }
        }

        private static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.awoken)
            {
                if (mb.isEnabled && mb.gameObject.activeInHierarchy)
                {
                    Send(mb, "OnDisable");
                }
                Send(mb, "OnDestroy");
            }
            c.gameObject.components.Remove(c);
            c.destroyed = true;
            if (mb != null)
            {
                StopCoroutines(mb);
            }
        }

        internal static void LoadScene(string name)
        {
            sceneName = name;
            pendingScene = name;
        }

        /// <summary>Destroys every object at once (with OnDestroy), DontDestroyOnLoad ones too when all is set.</summary>
        private static void DestroyRoots(bool all)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && ReferenceEquals(go.transform.parentTransform, null) && (all || !go.dontDestroyOnLoad))
                {
                    DestroyGameObject(go);
                }
            }
        }

        private static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            startQueue.RemoveAll(m => m.destroyed || m.started);
            invokes.RemoveAll(e => e.owner.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            invokes.Add(new InvokeEntry
            {
                owner = owner,
                method = method,
                due = time + delay,
                rate = rate,
                frame = frame
            });
        }

        internal static void CancelInvokes(MonoBehaviour owner)
        {
            invokes.RemoveAll(e => ReferenceEquals(e.owner, owner));
        }

        private static void RunInvokes()
        {
            while (true)
            {
                InvokeEntry next = null;
                foreach (InvokeEntry e in invokes)
                {
                    if (e.frame < frame && e.due <= time + Eps && (next == null || e.due < next.due))
                    {
                        next = e;
                    }
                }
                if (next == null)
                {
                    return;
                }
                if (next.owner.destroyed)
                {
                    invokes.Remove(next);
                    continue;
                }
                if (next.rate < 0f)
                {
                    invokes.Remove(next);
                }
                else
                {
                    next.due += next.rate;
                    if (next.rate < 1e-5f)
                    {
                        next.frame = frame;
                    }
                }
                MethodInfo m = FindMessage(next.owner.GetType(), next.method);
                if (m == null || m.GetParameters().Length != 0)
                {
                    invokes.Remove(next);
                    Debug.LogError("Trying to Invoke method: " + next.owner.GetType().Name + "." + next.method + " couldn't be called.");
                    continue;
                }
                Call(next.owner, m, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, owner))
                {
                    co.done = true;
                }
            }
        }

        /// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
        private static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.done = true;
                return;
            }
            object y = co.routine.Current;
            co.readyFrame = frame + 1;
            co.readyTime = 0;
            if (y is WaitForSeconds)
            {
                co.readyTime = time + ((WaitForSeconds)y).seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                co.atEndOfFrame = true;
                co.readyFrame = inStep && !inEndOfFrame ? frame : frame + 1;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && !co.atEndOfFrame && !co.owner.destroyed && frame >= co.readyFrame && time + Eps >= co.readyTime)
                {
                    Advance(co);
                }
            }
        }

        private static void RunEndOfFrameCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.atEndOfFrame && frame >= co.readyFrame && !co.owner.destroyed)
                {
                    co.atEndOfFrame = false;
                    Advance(co);
                }
            }
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in startQueue.ToArray())
                {
                    if (mb.destroyed || mb.started || !mb.isEnabled || !mb.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    mb.started = true;
                    startQueue.Remove(mb);
                    any = true;
                    Send(mb, "Start");
                }
            }
        }

        private static void RunUpdates()
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.started && mb.isEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    Send(mb, "Update");
                }
            }
        }

        private static void RunDestroys()
        {
            while (destroys.Count > 0)
            {
                Object obj = destroys[0];
                destroys.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        /// <summary>One frame: Start, input, Update, invokes, coroutines, end of frame (WaitForEndOfFrame, destroys, scene load).</summary>
        internal static void Step(float dt, Action input)
        {
            frame++;
            deltaTime = dt;
            time += dt;
            inStep = true;
            try
            {
                RunStarts();
                input();
                RunUpdates();
                RunInvokes();
                RunCoroutines();
                inEndOfFrame = true;
                RunEndOfFrameCoroutines();
                RunDestroys();
                if (pendingScene != null)
                {
                    pendingScene = null;
                    DestroyRoots(false);
                }
                Compact();
                Input.ClearFrame();
            }
            finally
            {
                inStep = false;
                inEndOfFrame = false;
            }
        }

        /// <summary>Empties the scene at once (OnDestroy runs) and clears all engine state.</summary>
        internal static void Reset()
        {
            for (int i = 0; i < 5 && objects.Exists(o => !o.destroyed); i++)
            {
                DestroyRoots(true);
            }
            objects.Clear();
            components.Clear();
            destroys.Clear();
            pendingScene = null;
            startQueue.Clear();
            invokes.Clear();
            coroutines.Clear();
            sceneName = "";
            time = 0;
            deltaTime = 0f;
            frame = 0;
        }
    }
}
