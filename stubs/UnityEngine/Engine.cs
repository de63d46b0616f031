// Unity engine stand-in: the host's part. Engine.RunFrame plays one frame of the player loop on a simulated clock:
// Start once, Update, coroutines, Invoke and InvokeRepeating, then LateUpdate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Simulated seconds per frame.
        public static float frameTime = 1f / 30f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();

        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float rate;
        }

        public static void RunFrame()
        {
            Time.frameCount++;
            // Every frame advances the clock by the fixed frameTime, unlike Unity, where deltaTime
            // and time follow the real time the frame took.
            Time.deltaTime = frameTime;
            Time.time += frameTime;
            List<MonoBehaviour> live = objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in live)
            {
                if (!Alive(b) || b.started) continue;
                b.started = true;
                Call(b, "Start", null);
            }
            foreach (MonoBehaviour b in live)
                if (Alive(b)) Call(b, "Update", null);
            foreach (MonoBehaviour b in live)
            {
                foreach (Coroutine c in b.coroutines.ToList())
                    if (!b.destroyed && b.gameObject.activeInHierarchy && c.Ready && !Step(c)) b.coroutines.Remove(c);
            }
            foreach (Invocation i in invokes.ToList())
            {
                if (i.target.destroyed) invokes.Remove(i);
                if (i.target.destroyed || i.due > Time.time) continue;
                if (i.rate < 0) invokes.Remove(i);
                else i.due += i.rate;
                Call(i.target, i.method, null);
            }
            foreach (MonoBehaviour b in live)
                if (Alive(b)) Call(b, "LateUpdate", null);
        }

        // Unloads the scene: every object is destroyed and pending invokes are dropped.
        public static void Clear()
        {
            foreach (GameObject go in objects.ToList()) Object.Destroy(go);
            invokes.Clear();
        }

        private static bool Alive(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        // Runs the coroutine to its next yield; false once it has ended. Exceptions are logged, as the engine does.
        internal static bool Step(Coroutine c)
        {
            try
            {
                while (c.stack.Count > 0)
                {
                    System.Collections.IEnumerator top = c.stack.Peek();
                    if (!top.MoveNext())
                    {
                        c.stack.Pop();
                        continue;
                    }
                    System.Collections.IEnumerator nested = top.Current as System.Collections.IEnumerator;
                    if (nested != null)
                    {
                        c.stack.Push(nested);
                        continue;
                    }
                    c.waitFor = top.Current;
                    c.frame = Time.frameCount;
                    return true;
                }
            }
            catch (Exception e)
            {
                Debug.Write(LogType.Exception, e);
            }
            c.done = true;
            return false;
        }

        // Calls a message method by name, private and inherited ones included; false when the behaviour has none.
        internal static bool Call(MonoBehaviour target, string name, object arg)
        {
            MethodInfo method = null;
            for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
            {
                MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length == (arg == null ? 0 : 1) ? 0 : 1).ToArray();
                method = found.FirstOrDefault();
            }
            if (method == null) return false;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.Write(LogType.Exception, e.InnerException);
            }
            return true;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
