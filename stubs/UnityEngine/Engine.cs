// Stands in for the Unity engine API: not a Unity class itself but the engine's player loop, which
// calls the scripts' messages by name (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
// OnDisable, OnDestroy, OnApplicationPause/Quit), runs Invoke and coroutines and carries out Destroy.
// The host program and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const double Epsilon = 1e-6;

        internal sealed class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float rate;
        }

        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        public static IList<GameObject> RootObjects
        {
            get { return sceneObjects.FindAll(go => !go.destroyed && go.transform.parent == null); }
        }

        // One frame. Time advances first, so during the n-th step Time.time is n * deltaTime and
        // Run(s) ends with the frame whose time is s.
        public static void Step()
        {
            Time.Advance();
            Input.BeginFrame();
            RunStarts();
            // FixedUpdate runs exactly once per Step, whatever deltaTime is, and no physics runs;
            // Unity runs it zero or more times a frame to keep a fixed timestep.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            RunInvokes();
            RunCoroutines(false);
            Broadcast("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            double end = Time.unscaledClock + seconds;
            while (Time.unscaledClock + Epsilon < end)
            {
                Step();
            }
        }

        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        // Mouse button 0 pressed at a screen point, moved by the given pixels over that many frames,
        // and released: the up comes in the next frame.
        public static void Drag(Vector3 from, Vector3 by, int frames)
        {
            Input.mousePositionValue = from;
            Input.Hold(KeyCode.Mouse0, true);
            Step();
            for (int i = 1; i <= frames; i++)
            {
                Input.mousePositionValue = from + by * ((float)i / frames);
                Step();
            }
            Input.Hold(KeyCode.Mouse0, false);
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed)
                {
                    Send(mb, "OnApplicationPause", 1, paused);
                }
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed)
                {
                    Send(mb, "OnApplicationQuit", 0, null);
                }
            }
        }

        public static void Reset()
        {
            IList<GameObject> roots = RootObjects;
            while (roots.Count > 0)
            {
                foreach (GameObject go in roots)
                {
                    DestroyNow(go);
                }
                roots = RootObjects;
            }
            sceneObjects.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            Resources.ClearCache();
            Time.Reset();
            Random.seed = 0;
            Input.Reset();
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                methods[type] = byName;
            }
            string key = name + "/" + argCount;
            MethodInfo found;
            if (byName.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (argCount < 0 ? n <= 1 : n == argCount))
                    {
                        found = m;
                        break;
                    }
                }
            }
            byName[key] = found;
            return found;
        }

        // Calls a message by name (argCount -1: a method of no or one parameter). False when the
        // behaviour has no such method. An exception in the script is logged, as Unity does.
        internal static bool Send(MonoBehaviour mb, string name, int argCount, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, argCount);
            if (m == null)
            {
                return false;
            }
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
                IEnumerator routine = result as IEnumerator;
                if (routine != null)
                {
                    StartCoroutine(mb, routine, null);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    Send(mb, message, 0, null);
                }
            }
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (!mb.started && mb.awoken && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                    {
                        mb.started = true;
                        any = true;
                        Send(mb, "Start", 0, null);
                    }
                }
            }
        }

        // ---- activation ----

        internal static void EnterScene(GameObject go)
        {
            go.template = false;
            sceneObjects.Add(go);
            foreach (Component c in go.components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    behaviours.Add(mb);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                EnterScene(go.transform.GetChild(i).gameObject);
            }
        }

        // The object has become active in the hierarchy: Awake (once) and OnEnable, per script,
        // then the same for its active children.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && go.activeInHierarchy)
                {
                    Wake(mb);
                }
                Animator animator = c as Animator;
                if (animator != null && animator.enabled && go.activeInHierarchy)
                {
                    animator.Run(true);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (child.activeInHierarchy)
                {
                    Activate(child);
                }
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake", 0, null);
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                Enable(mb);
            }
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled)
            {
                mb.onEnableCalled = true;
                Send(mb, "OnEnable", 0, null);
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Send(mb, "OnDisable", 0, null);
            }
        }

        // The object was active in the hierarchy and is not any more: OnDisable, and its
        // coroutines end, down the tree.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Disable(mb);
                    StopCoroutines(co => ReferenceEquals(co.owner, mb));
                }
                Animator animator = c as Animator;
                if (animator != null)
                {
                    animator.Run(false);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (child.activeSelf)
                {
                    Deactivate(child);
                }
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.scaledClock + delay));
        }

        private static void RunDestroys()
        {
            int i;
            while ((i = destroys.FindIndex(p => p.Value <= Time.scaledClock + Epsilon)) >= 0)
            {
                Object obj = destroys[i].Key;
                destroys.RemoveAt(i);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            GameObject holder = component != null ? component.gameObject : go;
            if (holder != null && holder.template)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                SendOnDestroy(go);
                go.transform.Attach(null);
                Kill(go);
            }
            else if (component != null)
            {
                // Destroying a Transform is ignored silently here; Unity logs an error saying a
                // Transform cannot be destroyed.
                if (component is Transform)
                {
                    return;
                }
                MonoBehaviour mb = component as MonoBehaviour;
                if (mb != null)
                {
                    Disable(mb);
                    if (mb.awoken)
                    {
                        Send(mb, "OnDestroy", 0, null);
                    }
                    Forget(mb);
                }
                component.gameObject.components.RemoveAll(c => ReferenceEquals(c, component));
                component.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void SendOnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && !mb.destroyed)
                {
                    Send(mb, "OnDestroy", 0, null);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                SendOnDestroy(go.transform.GetChild(i).gameObject);
            }
        }

        private static void Kill(GameObject go)
        {
            go.destroyed = true;
            sceneObjects.RemoveAll(o => ReferenceEquals(o, go));
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Forget(mb);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Kill(go.transform.GetChild(i).gameObject);
            }
        }

        private static void Forget(MonoBehaviour mb)
        {
            behaviours.RemoveAll(b => ReferenceEquals(b, mb));
            invokes.RemoveAll(e => ReferenceEquals(e.owner, mb));
            StopCoroutines(co => ReferenceEquals(co.owner, mb));
        }

        // ---- Invoke ----

        internal static InvokeEntry AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            InvokeEntry e = new InvokeEntry();
            e.owner = owner;
            e.method = method;
            e.due = Time.scaledClock + delay;
            e.rate = rate;
            invokes.Add(e);
            return e;
        }

        private static void RunInvokes()
        {
            List<InvokeEntry> due = invokes.Where(e => Time.scaledClock + Epsilon >= e.due).OrderBy(e => e.due).ToList();
            foreach (InvokeEntry e in due)
            {
                if (!invokes.Contains(e))
                {
                    continue;
                }
                if (e.rate < 0f)
                {
                    invokes.Remove(e);
                }
                else
                {
                    e.due += e.rate;
                }
                if (!Send(e.owner, e.method, 0, null))
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            co.method = method;
            co.stack.Push(routine);
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines)
            {
                if (which(co))
                {
                    co.done = true;
                }
            }
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested at once.
        private static void Resume(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    break;
                }
                if (co.done)
                {
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    co.done = co.stack.Count == 0;
                    continue;
                }
                object yielded = top.Current;
                co.waitingFor = yielded;
                co.frame = Time.frameCount;
                if (yielded is IEnumerator)
                {
                    co.stack.Push((IEnumerator)yielded);
                    continue;
                }
                if (yielded is WaitForSeconds)
                {
                    co.resumeAt = Time.scaledClock + ((WaitForSeconds)yielded).seconds;
                }
                if (yielded is Coroutine && ((Coroutine)yielded).done)
                {
                    continue;
                }
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingFor;
            if (w is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || Time.frameCount <= co.frame)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.scaledClock + Epsilon >= co.resumeAt;
            }
            if (w is Coroutine)
            {
                return ((Coroutine)w).done;
            }
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && Ready(co, endOfFrame))
                {
                    Resume(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
        }
    }
}
