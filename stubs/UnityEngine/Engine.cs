// Stand-in for the Unity engine: the frame loop, game time, input, prefs and scenes. Engine is the
// host's side: it registers scenes, makes prefabs, runs frames, gives input and resets everything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static Dictionary<string, int> sceneIndexes = new Dictionary<string, int>();
        internal static int pendingScene = -1;
        internal static int loadedScene;
        static bool building;
        static int frameCount;
        static List<Routine> routines = new List<Routine>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float until;
            public int frame;
        }

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = build;
            sceneIndexes[name] = buildIndex;
        }

        // An object of no scene: never woken or updated, only copied by Instantiate.
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.prefab = true;
            return go;
        }

        // The live scene objects of that name, for the host to read back.
        public static List<GameObject> Find(string name)
        {
            return objects.FindAll(go => go.name == name && Live(go));
        }

        public static void PressMouseButton(int button)
        {
            Input.buttons.Add(button);
        }

        public static void PressKey(string key)
        {
            Input.keys.Add(key);
        }

        public static void Frame()
        {
            frameCount++;
            Time.time = frameCount * Time.deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                foreach (Component c in go.components)
                    if (c is MonoBehaviour)
                        behaviours.Add((MonoBehaviour)c);
            foreach (MonoBehaviour b in behaviours)
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (MonoBehaviour b in behaviours)
                if (Runs(b) && b.started)
                    Call(b, "Update");
            foreach (Routine r in routines.ToArray())
                if (!r.owner)
                    routines.Remove(r);
                else if (r.frame < frameCount && Time.time >= r.until)
                    Step(r);

            List<Object> dying = new List<Object>(destroyQueue);
            destroyQueue.Clear();
            foreach (Object o in dying)
                Kill(o);
            if (pendingScene >= 0)
                LoadNow();
            Input.buttons.Clear();
            Input.keys.Clear();
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                Kill(go);
            objects.Clear();
            destroyQueue.Clear();
            routines.Clear();
            scenes.Clear();
            sceneIndexes.Clear();
            pendingScene = -1;
            loadedScene = 0;
            frameCount = 0;
            Time.time = 0;
            PlayerPrefs.DeleteAll();
            Input.mousePosition = Vector3.zero;
            Input.buttons.Clear();
            Input.keys.Clear();
            AudioListener.volume = 1;
            AudioListener.pause = false;
        }

        static void LoadNow()
        {
            loadedScene = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in objects.ToArray())
                if (!go.prefab && go.transform.parent == null && !go.kept)
                    Kill(go);
            building = true;
            scenes[loadedScene]();
            building = false;
            WakeAll();
        }

        internal static GameObject Root(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null)
                t = t.parent;
            return t.gameObject;
        }

        // Active scene objects: not destroyed, not part of a prefab, active up the hierarchy.
        internal static bool Live(GameObject go)
        {
            if (go.destroyed)
                return false;
            Transform t = go.transform;
            for (; t.parent != null; t = t.parent)
                if (!t.gameObject.active)
                    return false;
            return t.gameObject.active && !t.gameObject.prefab;
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && Live(b.gameObject);
        }

        internal static void WakeAll()
        {
            if (building)
                return;
            foreach (GameObject go in objects.ToArray())
                if (Live(go))
                    foreach (Component c in go.components.ToArray())
                        if (!c.awoken)
                        {
                            c.awoken = true;
                            c.Awaken();
                        }
        }

        internal static void Call(MonoBehaviour b, string method)
        {
            // An exception thrown in Start or Update leaves Frame unwrapped and skips the rest of
            // that frame, unlike Unity, which logs it and goes on with the other behaviours.
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null)
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine();
            r.owner = owner;
            r.steps = steps;
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (!r.steps.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.steps.Current as WaitForSeconds;
            // Only WaitForSeconds waits for time here; anything else yielded, a nested coroutine
            // included, waits one frame. Unity instead waits for a yielded coroutine to finish.
            r.until = Time.time + (wait != null ? wait.seconds : 0);
            r.frame = frameCount;
        }

        static void Kill(Object o)
        {
            if (o.destroyed)
                return;
            o.destroyed = true;
            GameObject go = o as GameObject;
            if (go == null)
            {
                ((Component)o).gameObject.components.Remove((Component)o);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
                Kill(child.gameObject);
            foreach (Component c in go.components)
                c.destroyed = true;
            go.transform.SetParent(null);
            objects.Remove(go);
        }

        // Copies the whole hierarchy with every component field; references inside the copy point
        // to the copies. The copy belongs to the running scene and wakes once it is whole.
        internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            if (position.HasValue)
            {
                copy.transform.localPosition = position.Value;
                copy.transform.localRotation = rotation.Value;
            }
            WakeAll();
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
                if (!(c is Transform))
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(n);
                    map[c] = n;
                }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (o != null)
                return map.ContainsKey(o) ? map[o] : o;
            if (value is Array)
            {
                Array a = (Array)((Array)value).Clone();
                for (int i = 0; i < a.Length; i++)
                    a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (value is IList)
            {
                IList l = (IList)Activator.CreateInstance(value.GetType());
                foreach (object e in (IList)value)
                    l.Add(Remap(e, map));
                return l;
            }
            return value;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        // A fixed step, so every run is the same.
        public static float deltaTime { get { return 0.02f; } }
    }

    public static class Input
    {
        // Set by the host.
        public static Vector3 mousePosition;
        internal static HashSet<int> buttons = new HashSet<int>();
        internal static HashSet<string> keys = new HashSet<string>();

        public static bool GetMouseButtonDown(int button)
        {
            return buttons.Contains(button);
        }

        public static bool GetKeyDown(string name)
        {
            // An unknown key name gives false here, unlike Unity, which throws an
            // ArgumentException.
            return keys.Contains(name);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and Reset clears them, unlike Unity, which keeps them on disk
        /// between runs.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        static Dictionary<string, float> floats = new Dictionary<string, float>();

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return ints.ContainsKey(key) ? ints[key] : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return floats.ContainsKey(key) ? floats[key] : defaultValue; }
        public static void SetFloat(string key, float value) { floats[key] = value; }

        public static void DeleteAll()
        {
            ints.Clear();
            floats.Clear();
        }
    }

    public static class Application
    {
        public static int loadedLevel { get { return Engine.loadedScene; } }
        public static int levelCount { get { return Engine.scenes.Count; } }

        public static void LoadLevel(int index)
        {
            SceneManagement.SceneManager.LoadScene(index);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(Engine.sceneIndexes[sceneName]);
        }
    }
}
