// Stand-in for the Unity engine's player loop: messages, coroutines, destroys, instantiation and scene
// loads. Engine's public members are the stand-in calls that example/ and tests use in place of the
// editor and the player: register scenes, build objects, make prefabs, run frames, touch triggers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal float resumeAt;
        internal int steppedFrame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Engine
    {
        public const float frameDuration = 1f / 60f;

        internal static readonly List<GameObject> live = new List<GameObject>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> _timedDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<Object> _endOfFrameDestroys = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        private static List<GameObject> _batch;
        private static string _pendingScene;
        private static int _frame;

        internal static string activeScene = string.Empty;

        /// <summary>Registers the code that builds a scene, as the scene file would hold it.</summary>
        public static void RegisterScene(string sceneName, Action build) { _scenes[sceneName] = build; }

        /// <summary>
        /// Objects made inside get all their components and field values first, then Awake and OnEnable
        /// in creation order, as a scene's or an Instantiate's objects do.
        /// </summary>
        public static void Build(Action build)
        {
            List<GameObject> outer = _batch;
            _batch = new List<GameObject>();
            try { build(); }
            finally
            {
                List<GameObject> made = _batch;
                _batch = outer;
                if (outer != null) outer.AddRange(made);
                else foreach (GameObject go in made) Refresh(go);
            }
        }

        /// <summary>Takes an object and its children out of the scene: no messages, not found, kept across loads.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (GameObject g in go.Tree())
            {
                g.isPrefab = true;
                live.Remove(g);
                if (_batch != null) _batch.Remove(g);
            }
            return go;
        }

        public static void RunFrames(float seconds)
        {
            for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / frameDuration)); i < n; i++) Frame();
        }

        /// <summary>The player touches (enter true) or leaves a trigger: both sides get the message.</summary>
        public static void Touch(GameObject trigger, GameObject other, bool enter)
        {
            string message = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
            SendAll(trigger, message, other.GetComponent<Collider2D>());
            SendAll(other, message, trigger.GetComponent<Collider2D>());
        }

        /// <summary>Ends every object, coroutine, pending load and saved-prefs cache: a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in live.ToList()) DestroyNow(go);
            _coroutines.Clear();
            _timedDestroys.Clear();
            _endOfFrameDestroys.Clear();
            _pendingScene = null;
            activeScene = string.Empty;
            Time.time = Time.timeSinceLevelLoad = Time.deltaTime = 0f;
            Time.timeScale = 1f;
            PlayerPrefs.Forget();
            BillingStandIn.AnswerPaid(false);
            Application.quitRequested = false;
        }

        internal static void LoadScene(string sceneName) { _pendingScene = sceneName; }

        private static void Frame()
        {
            _frame++;
            // Every frame advances exactly 1/60 s times timeScale. Unity measures the real time
            // between frames, so its deltaTime varies from frame to frame.
            Time.deltaTime = frameDuration * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;

            List<MonoBehaviour> behaviours = live.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => b.live && !b.started).ToList())
            {
                b.started = true;
                // Send discards the method's return value, so a Start written as an IEnumerator
                // never runs its body here. Unity would start such a Start as a coroutine.
                Send(b, "Start", null);
            }
            // Start and Update reach every live script whatever its enabled field holds. Unity
            // skips both for a disabled behaviour.
            foreach (MonoBehaviour b in behaviours.Where(b => b.live && b.started)) Send(b, "Update", null);

            foreach (Coroutine c in _coroutines.ToList())
            {
                if (!c.done && c.steppedFrame < _frame && Time.time >= c.resumeAt - 0.0001f) Step(c);
            }
            _coroutines.RemoveAll(c => c.done);

            foreach (KeyValuePair<Object, float> timed in _timedDestroys.Where(t => Time.time >= t.Value - 0.0001f).ToList())
            {
                _timedDestroys.Remove(timed);
                _endOfFrameDestroys.Add(timed.Key);
            }

            DestroyPending();
            if (_pendingScene != null)
            {
                string sceneName = _pendingScene;
                _pendingScene = null;
                foreach (GameObject go in live.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
                activeScene = sceneName;
                Action build;
                // A name that was never registered still clears the old scene and builds an empty
                // one. Unity instead logs an error and keeps the current scene loaded.
                Build(_scenes.TryGetValue(sceneName, out build) ? build : () => { });
                Time.timeSinceLevelLoad = 0f;
                SceneManagement.SceneManager.RaiseSceneLoaded(sceneName);
                DestroyPending();
            }
        }

        internal static void Created(GameObject go)
        {
            live.Add(go);
            if (_batch != null) _batch.Add(go);
        }

        internal static GameObject GameObjectOf(Object target)
        {
            return target as GameObject ?? ((Component)target).gameObject;
        }

        /// <summary>Brings each script's messages in line with whether its object is now active.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.isPrefab || (_batch != null && _batch.Contains(go))) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.activeInHierarchy && !b.live)
                {
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Send(b, "Awake", null);
                    }
                    if (b.live || !go.activeInHierarchy) continue;
                    b.live = true;
                    Send(b, "OnEnable", null);
                }
                else if (!go.activeInHierarchy) Disable(b);
            }
        }

        /// <summary>OnDisable on a live script; its coroutines end.</summary>
        private static void Disable(MonoBehaviour b)
        {
            if (b == null || !b.live) return;
            b.live = false;
            Send(b, "OnDisable", null);
            StopCoroutines(b, null);
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (GameObject g in go.Tree().ToList()) Refresh(g);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null) return;
            if (delay > 0f) _timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            else _endOfFrameDestroys.Add(obj);
        }

        private static void DestroyPending()
        {
            while (_endOfFrameDestroys.Count > 0)
            {
                Object obj = _endOfFrameDestroys[0];
                _endOfFrameDestroys.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            Component component = obj as Component;
            if (component != null && !(component is Transform))
            {
                Disable(component as MonoBehaviour);
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }

            GameObject root = GameObjectOf(obj);
            List<GameObject> tree = root.Tree().ToList();
            foreach (MonoBehaviour b in tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) Disable(b);
            if (root.transform.parent != null) root.transform.parent.children.Remove(root.transform);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                live.Remove(g);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            _coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in _coroutines.Where(c => c.owner == (object)owner && (methodName == null || c.methodName == methodName)))
            {
                c.done = true;
            }
        }

        private static void Step(Coroutine c)
        {
            // A coroutine started on an inactive object just ends here without a message. Unity
            // refuses to start it and logs an error.
            if (!c.owner || !c.owner.gameObject.activeInHierarchy || !(Guard(() => c.routine.MoveNext()) is true))
            {
                c.done = true;
                return;
            }
            c.steppedFrame = _frame;
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            // Only WaitForSeconds delays the next step; any other yielded value resumes on the
            // next frame. That includes WaitForEndOfFrame, a Coroutine and a nested IEnumerator,
            // where Unity would wait on the value or run the nested routine to its end first.
            c.resumeAt = wait != null ? Time.time + wait.seconds : 0f;
        }

        internal static T Instantiate<T>(T original, Action<GameObject> place) where T : Object
        {
            GameObject source = GameObjectOf(original);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Build(() =>
            {
                copy = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
                copy.name = source.name + "(Clone)";
                place(copy);
            });
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag };
            copy.activeSelfValue = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field is copied, private ones too, unless it is marked
                    // NonSerialized. Unity's Instantiate copies only serialized fields, so there a
                    // private field without SerializeField keeps the value its constructor gives.
                    if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        /// <summary>References into the copied hierarchy point at the copies; anything else is shared.</summary>
        internal static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if (obj is object) return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            Delegate d = value as Delegate;
            if (d != null && d.Target is Object target && map.ContainsKey(target)) return Delegate.CreateDelegate(d.GetType(), map[target], d.Method);
            Array array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            Events.UnityEvent unityEvent = value as Events.UnityEvent;
            return unityEvent != null ? unityEvent.Copy(map) : value;
        }

        private static void SendAll(GameObject go, string method, object argument)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => b.live).ToList()) Send(b, method, argument);
        }

        /// <summary>Calls a script's message by name, private ones too; an exception is logged, as Unity does.</summary>
        internal static object Send(MonoBehaviour target, string method, object argument)
        {
            string key = target.GetType().FullName + "." + method;
            MethodInfo info;
            if (!_methods.TryGetValue(key, out info))
            {
                for (Type t = target.GetType(); info == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1);
                }
                _methods[key] = info;
            }
            return info == null ? null : Guard(() => info.Invoke(target, info.GetParameters().Length == 0 ? null : new[] { argument }));
        }

        private static object Guard(Func<object> call)
        {
            try { return call(); }
            catch (Exception e)
            {
                Console.Error.WriteLine(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return null;
            }
        }
    }
}
