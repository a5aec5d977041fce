// Stand-in for the Unity engine's player loop: what the engine does between frames for the
// scripts in src/ (Awake, OnEnable, Start, Update, Invoke timers, coroutines, scene loads,
// Destroy, Instantiate). The example and the tests call Frame, RunSeconds, MakePrefab and Reset
// to do the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // One frame of the engine.
        public static void Frame()
        {
            Time.frameCount++;
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);

            foreach (MonoBehaviour mb in scripts)
                if (Running(mb) && !mb.started) { mb.started = true; Send(mb, "Start"); }
            foreach (MonoBehaviour mb in scripts)
                if (Running(mb) && mb.started) Send(mb, "Update");

            foreach (MonoBehaviour mb in scripts)
                foreach (MonoBehaviour.Timer t in mb.invokes.ToArray())
                {
                    if (mb.destroyed || Time.time + 1e-4f < t.due || !mb.invokes.Contains(t)) continue;
                    if (t.repeat > 0f) t.due += t.repeat; else mb.invokes.Remove(t);
                    Send(mb, t.method);
                }

            foreach (MonoBehaviour mb in scripts)
                foreach (Coroutine c in mb.coroutines.ToArray())
                    if (!mb.destroyed && c.frame != Time.frameCount && mb.coroutines.Contains(c) && Ready(c)) Advance(mb, c);

            if (SceneManagement.SceneManager.pending != null)
            {
                SceneManagement.SceneManager.active = SceneManagement.SceneManager.pending;
                SceneManagement.SceneManager.pending = null;
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parent == null && !go.keep) Remove(go);
            }

            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
                if (d.Value <= Time.time + 1e-4f)
                {
                    destroys.Remove(d);
                    if (d.Key is GameObject) Remove((GameObject)d.Key);
                    else if (d.Key is Component && !d.Key.destroyed) Remove((Component)d.Key);
                }
        }

        // Runs frames for the given game seconds.
        public static void RunSeconds(float seconds)
        {
            int frames = Mathf.CeilToInt(seconds / Time.deltaTime - 1e-3f);
            for (int i = 0; i < frames; i++) Frame();
        }

        // Takes a built object out of the scene, so it serves as a prefab or asset.
        public static GameObject MakePrefab(GameObject go)
        {
            objects.Remove(go);
            go.inScene = false;
            foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
            return go;
        }

        // A new empty scene for the next test: no objects, time 0, the first scene.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Remove(go);
            objects.Clear();
            destroys.Clear();
            Time.frameCount = 0;
            SceneManagement.SceneManager.active = "Splash";
            SceneManagement.SceneManager.pending = null;
            Input.Reset();
            EventSystems.EventSystem.current = null;
        }

        static bool Running(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.inScene && mb.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Only WaitForSeconds and CustomYieldInstruction hold a coroutine back. Any other yielded
        /// value, a nested Coroutine included, resumes it in the next frame, whereas Unity waits
        /// for a yielded Coroutine to finish.
        /// </summary>
        static bool Ready(Coroutine c)
        {
            if (c.routine.Current is WaitForSeconds) return Time.time + 1e-4f >= c.resumeAt;
            if (c.routine.Current is CustomYieldInstruction) return !((CustomYieldInstruction)c.routine.Current).keepWaiting;
            return true;
        }

        internal static void Advance(MonoBehaviour mb, Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { mb.coroutines.Remove(c); return; }
                if (c.routine.Current is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)c.routine.Current).seconds;
            }
            catch (Exception e)
            {
                mb.coroutines.Remove(c);
                Debug.Log(e);
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[key] = m;
        }

        // Calls a message on a component, if it has it; an exception is logged and the loop goes on.
        internal static void Send(Component c, string message)
        {
            // Only a parameterless method is found, and its return value is dropped. A Start
            // declared as IEnumerator therefore never runs its body here, while Unity runs such a
            // Start as a coroutine.
            MethodInfo m = Method(c.GetType(), message);
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }

        static bool Enabled(Component c) { return !(c is Behaviour) || ((Behaviour)c).enabled; }

        internal static void Awaken(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (Enabled(c) && !c.destroyed) Send(c, "OnEnable");
        }

        // The engine's own components of the whole hierarchy go first, then the scripts.
        internal static void Activate(GameObject go, bool on)
        {
            if (!go.inScene) return;
            List<Component> all = new List<Component>();
            Collect(go, all);
            foreach (Component c in all.OrderBy(c => c is MonoBehaviour))
            {
                if (on) Awaken(c);
                else if (c.awoken && Enabled(c)) Disable(c);
            }
        }

        static void Collect(GameObject go, List<Component> all)
        {
            all.AddRange(go.components);
            foreach (Transform child in go.transform.children)
                if (child.gameObject.activeSelf) Collect(child.gameObject, all);
        }

        static void Disable(Component c)
        {
            Send(c, "OnDisable");
            if (c is MonoBehaviour) ((MonoBehaviour)c).coroutines.Clear();
        }

        // A destroyed component is disabled first and loses its pending Invokes.
        static void End(Component c)
        {
            if (c.gameObject.inScene && c.awoken && Enabled(c) && c.gameObject.activeInHierarchy) Disable(c);
            c.destroyed = true;
            if (c is MonoBehaviour) ((MonoBehaviour)c).invokes.Clear();
        }

        static void Remove(Component c)
        {
            End(c);
            c.gameObject.components.Remove(c);
        }

        static void Remove(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
            foreach (Component c in go.components.ToArray()) End(c);
            go.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            objects.Remove(go);
        }

        // Instantiate: copies the hierarchy, the transforms and the components' public fields
        // (references inside the copied hierarchy point at the copies), then wakes the copy.
        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            Register(copy);
            if (copy.activeInHierarchy) Activate(copy, true);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name, false);
            copy.SetActive(original.activeSelf);
            copy.components.Clear();
            map[original] = copy;
            foreach (Component c in original.components)
            {
                Component d = (Component)Activator.CreateInstance(c.GetType());
                d.gameObject = copy;
                copy.components.Add(d);
                map[c] = d;
            }
            foreach (Transform child in original.transform.children)
            {
                Transform t = Copy(child.gameObject, map).transform;
                t.parentTransform = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            // Private fields of scripts are not copied even when marked SerializeField, unlike
            // Unity, which copies them; only fields of engine types are copied whatever their
            // access.
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && (f.IsPublic || t.Assembly == typeof(Object).Assembly))
                        f.SetValue(to, MapValue(f.GetValue(from), map));
        }

        /// <summary>
        /// Arrays and lists are rebuilt, but any other object held in a field is shared by the
        /// original and the copy, whereas Unity gives the copy its own instance of a serializable
        /// class.
        /// </summary>
        static object MapValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value != null && map.TryGetValue(value, out mapped)) return mapped;
            if (value is Array)
            {
                Array array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++) array.SetValue(MapValue(array.GetValue(i), map), i);
                return array;
            }
            if (value is IList)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) list.Add(MapValue(item, map));
                return list;
            }
            return value;
        }

        static void Register(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
            foreach (Transform child in go.transform.children) Register(child.gameObject);
        }
    }
}
