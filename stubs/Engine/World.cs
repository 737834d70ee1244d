// Stand-in for the engine's player loop: one world per process that the host (the example, the
// tests) clears and steps frame by frame; it is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's handle on the world: clear it, step frames, read the active scene.</summary>
    public static class EngineHost
    {
        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject go in World.objects.ToArray()) World.Remove(go, false);
            World.objects.Clear();
            World.destroyQueue.Clear();
            World.routines.Clear();
            World.scene = 0;
            SceneManager.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Input.Reset();
            UICamera.isOverUI = false;
            UICamera.hoveredObject = null;
            Random.InitState(0);
            Directory.CreateDirectory(persistentDataPath);
            Application.persistentDataPath = persistentDataPath;
            Application.quitRequested = false;
        }

        public static void Step(float deltaTime = 0.02f, int frames = 1)
        {
            for (int i = 0; i < frames; i++) World.Frame(deltaTime);
        }

        public static int activeScene { get { return World.scene; } }
    }

    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public object wait;
        public float until;
        public int frame;
    }

    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static int scene;

        internal static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            AsyncOperation load = SceneManager.pending.FirstOrDefault(op => op.allowSceneActivation);
            if (load != null) SceneManager.Load(load);
            foreach (MonoBehaviour mb in Live().Where(m => !m.started))
            {
                if (!Runs(mb)) continue;
                mb.started = true;
                if (mb.Call("Start") is IEnumerator routine) StartRoutine(mb, routine);
            }
            foreach (MonoBehaviour mb in Live()) if (Runs(mb) && mb.started) mb.Call("Update");
            RunRoutines(false);
            foreach (MonoBehaviour mb in Live()) if (Runs(mb) && mb.started) mb.Call("LateUpdate");
            RunRoutines(true);
            foreach (var entry in destroyQueue.Where(e => e.time <= Time.time).ToArray())
            {
                destroyQueue.Remove(entry);
                if (entry.obj is GameObject go) Remove(go, true);
                else if (entry.obj is Component c && c.gameObject)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
            Input.EndFrame();
        }

        static MonoBehaviour[] Live()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        }

        static bool Runs(MonoBehaviour mb)
        {
            return mb && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy;
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Advance(r)) routines.Add(r);
        }

        /// <summary>Runs the routine to its next wait; a WWW or AsyncOperation that is done goes on at once.</summary>
        static bool Advance(Routine r)
        {
            while (r.body.MoveNext())
            {
                object y = r.body.Current;
                if (y is WWW www && www.isDone) continue;
                if (y is AsyncOperation op && op.isDone) continue;
                r.wait = y;
                r.frame = Time.frameCount;
                if (y is WaitForSeconds ws) r.until = Time.time + ws.seconds;
                return true;
            }
            return false;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                    continue;
                }
                // In this stub any other yielded value, such as a nested IEnumerator, never counts
                // as ready, so the routine stalls there for good, while Unity runs a yielded
                // IEnumerator as a nested coroutine and resumes after it ends.
                bool ready = endOfFrame ? r.wait is WaitForEndOfFrame
                    : r.wait == null ? r.frame < Time.frameCount
                    : r.wait is WaitForSeconds ? Time.time >= r.until
                    : r.wait is AsyncOperation op ? op.isDone
                    : r.wait is WWW www && www.isDone;
                if (ready && !Advance(r)) routines.Remove(r);
            }
        }

        /// <summary>Runs the enable and disable messages of every object whose active state the change turns.</summary>
        internal static void ChangeActivation(GameObject root, Action change)
        {
            var before = root.transform.Subtree().Select(t => (t.gameObject, t.gameObject.activeInHierarchy)).ToArray();
            change();
            foreach (var (go, was) in before)
            {
                if (go.activeInHierarchy == was) continue;
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (was && mb.awoken && mb.enabled) mb.Call("OnDisable");
                    else if (!was) mb.Wake();
                }
            }
        }

        internal static void Remove(GameObject go, bool messages)
        {
            if (go.destroyed) return;
            foreach (Transform t in go.transform.Subtree().Reverse())
            {
                GameObject g = t.gameObject;
                bool live = g.activeInHierarchy;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!messages || !mb.awoken) continue;
                    if (live && mb.enabled) mb.Call("OnDisable");
                    mb.Call("OnDestroy");
                }
            }
            foreach (Transform t in go.transform.Subtree().ToArray())
            {
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components) c.destroyed = true;
                objects.Remove(t.gameObject);
            }
            go.transform.SetParent(null, true);
        }

        /// <summary>
        /// Copies the object with its children and components, inactive, then activates it. Public and
        /// [SerializeField] fields are copied; those that point inside the copied hierarchy point at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position = null, Quaternion? rotation = null)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
                CopyFields(pair.Key, pair.Value, map);
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
                copy.transform.localPosition = Vector3.zero;
                copy.transform.localRotation = Quaternion.identity;
                copy.transform.localScale = Vector3.one;
            }
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            copy.SetActive(true);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false) { tag = source.tag };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                GameObject child = CloneTree(source.transform.GetChild(i).gameObject, map);
                child.transform.SetParent(copy.transform, false);
                if (source.transform.GetChild(i).gameObject.activeSelf) child.SetActive(true);
            }
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                    if (serialized && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        /// <summary>
        /// In this stub a field holding a plain class instance that is neither an Object, an array
        /// nor a generic list is shared by reference between original and copy. Arrays get a new
        /// array and generic lists a new list, but the elements themselves are not copied. Unity's
        /// Instantiate deep-copies serializable class fields instead.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                Array result = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) result.SetValue(Remap(array.GetValue(i), map), i);
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) result.Add(Remap(item, map));
                return result;
            }
            return value;
        }
    }
}
