// Stand-in for the Unity engine's script lifecycle: messages by name, destroy queue, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        internal sealed class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal int frame;
        }

        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        // Awake/OnEnable/OnDisable for a subtree after its activity may have changed.
        internal static void Refresh(GameObject go)
        {
            if (defer > 0 || go.isAsset || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                RefreshComponent(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void RefreshComponent(Component c)
        {
            GameObject go = c.gameObject;
            if (defer > 0 || c.destroyed || go == null || go.isAsset || go.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy && !c.awoken)
            {
                c.awoken = true;
                SendTo(c, "Awake");
            }
            if (c.destroyed)
            {
                return;
            }
            bool on = go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
            if (on && !c.enabledSent)
            {
                c.enabledSent = true;
                SendTo(c, "OnEnable");
            }
            else if (!on && c.enabledSent)
            {
                c.enabledSent = false;
                SendTo(c, "OnDisable");
            }
            if (!go.activeInHierarchy && c is MonoBehaviour mb)
            {
                StopCoroutines(mb, co => true);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(AnyInstance))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        internal static object Call(object target, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // Calls a message method (non-public too); an IEnumerator result runs as a coroutine, as Unity does.
        internal static bool SendTo(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null)
            {
                return false;
            }
            object r = Call(c, m, arg);
            if (r is IEnumerator e && c is MonoBehaviour mb)
            {
                StartCoroutine(mb, e);
            }
            return true;
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj != null)
            {
                destroyQueue.Add((obj, Time.timeD + t));
            }
        }

        static void RunDestroyQueue()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = destroyQueue.FindAll(e => e.due <= Time.timeD + 1e-5);
                if (due.Count == 0)
                {
                    return;
                }
                destroyQueue.RemoveAll(e => e.due <= Time.timeD + 1e-5);
                foreach (var e in due)
                {
                    DestroyNow(e.obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (!go.isAsset)
                {
                    Walk(go, c =>
                    {
                        if (c.enabledSent && !c.destroyed)
                        {
                            c.enabledSent = false;
                            SendTo(c, "OnDisable");
                        }
                    });
                    Walk(go, c =>
                    {
                        if (c.awoken && !c.destroyed)
                        {
                            SendTo(c, "OnDestroy");
                        }
                    });
                }
                if (go.transform.parentTransform != null)
                {
                    go.transform.parentTransform.children.Remove(go.transform);
                }
                else
                {
                    RemoveRoot(go);
                }
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                if (c.enabledSent)
                {
                    c.enabledSent = false;
                    SendTo(c, "OnDisable");
                }
                if (c.awoken)
                {
                    SendTo(c, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject?.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Walk(GameObject go, Action<Component> action)
        {
            foreach (Component c in go.components.ToArray())
            {
                action(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Walk(child.gameObject, action);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine continue failure: routine is null");
                return null;
            }
            if (owner.destroyed || owner.gameObject != null && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner && match(co))
                {
                    co.done = true;
                }
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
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
                if (!moved)
                {
                    co.stack.Pop();
                    co.done = co.stack.Count == 0;
                    continue;
                }
                object y = top.Current;
                co.waitFrame = Time.frameCount;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                if (y is Coroutine other)
                {
                    co.waitFor = other;
                }
                else if (y is WaitForSeconds w)
                {
                    co.waitUntil = Time.timeD + w.seconds;
                }
                // Any other yielded value, null included, only waits for a later frame through
                // waitFrame. Unity resumes a coroutine that yields WaitForEndOfFrame at the end of
                // the same frame, and one that yields WaitForFixedUpdate after the next physics
                // step; this stub treats both like null.
                break;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                MonoBehaviour o = co.owner;
                if (o.destroyed || o.gameObject != null && (o.gameObject.destroyed || !o.gameObject.activeInHierarchy))
                {
                    co.done = true;
                    continue;
                }
                if (Time.frameCount <= co.waitFrame || co.waitFor != null && !co.waitFor.done || co.waitUntil >= 0 && Time.timeD + 1e-5 < co.waitUntil)
                {
                    continue;
                }
                co.waitFor = null;
                co.waitUntil = -1;
                Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.timeD + time, frame = Time.frameCount });
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.owner.destroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (Time.frameCount <= e.frame || Time.timeD + 1e-5 < e.due || !invokes.Contains(e))
                {
                    continue;
                }
                invokes.Remove(e);
                if (!SendTo(e.owner, e.method))
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                }
            }
        }
    }
}
