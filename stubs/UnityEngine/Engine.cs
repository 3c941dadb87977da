// Stand-in of the Unity engine: the frame loop, scenes, coroutines, input, time, logging, random
// numbers and Resources.Load. Engine holds the members through which the host (the example)
// registers scenes, presses keys and runs frames; the rest are Unity's own names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static bool building;
        internal static string activeScene, pendingScene;

        public static void Register(string scene, Action build) => scenes[scene] = build;
        internal static bool IsRegistered(string scene) => scenes.ContainsKey(scene);

        /// <summary>Loads a scene at once, as the game's first scene is.</summary>
        public static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            LoadPending();
        }

        public static void Press(KeyCode key)
        {
            Input.held.Add(key);
            Input.down.Add(key);
        }

        public static void Release(KeyCode key) => Input.held.Remove(key);

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            // FixedUpdate runs exactly once per frame, before physics, whereas Unity may run it
            // zero or several times in a frame.
            Send("FixedUpdate");
            Physics2D.Step();
            // Only Awake, Start, FixedUpdate, Update and trigger messages are ever sent here.
            // LateUpdate, OnEnable, OnDisable and OnDestroy, which Unity calls, never run.
            Send("Update");
            foreach (Routine routine in routines.ToList())
            {
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (Time.frameCount > routine.frame && Time.time >= routine.until)
                {
                    Step(routine);
                }
            }
            foreach (Animator animator in Live<Animator>())
            {
                animator.Advance();
            }
            foreach (AudioSource source in Live<AudioSource>())
            {
                source.Advance();
            }
            Input.down.Clear();
            LoadPending();
        }

        internal static List<T> Live<T>() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        /// <summary>Start, then the message, on every active script; Start only before its first message.</summary>
        static void Send(string message)
        {
            foreach (MonoBehaviour script in Live<MonoBehaviour>())
            {
                if (!script.started && script && script.gameObject.activeInHierarchy)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (MonoBehaviour script in Live<MonoBehaviour>())
            {
                if (script && script.gameObject.activeInHierarchy)
                {
                    Call(script, message);
                }
            }
        }

        internal static void Call(MonoBehaviour script, string message, object argument = null)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        static void LogException(Exception e) => Console.Error.WriteLine($"{e.GetType().Name}: {e.Message}\n{e.StackTrace}");

        /// <summary>Awake for every active script of the scene that has not had it, unless a scene or copy is being built.</summary>
        internal static void Wake()
        {
            if (building)
            {
                return;
            }
            foreach (MonoBehaviour script in Live<MonoBehaviour>())
            {
                if (!script.awoken)
                {
                    script.awoken = true;
                    Call(script, "Awake");
                }
            }
        }

        /// <summary>Awake waits until what is made stands whole.</summary>
        internal static T Build<T>(Func<T> make)
        {
            bool wasBuilding = building;
            building = true;
            try
            {
                return make();
            }
            finally
            {
                building = wasBuilding;
                Wake();
            }
        }

        /// <summary>An asset: made outside the scene, so it neither wakes nor runs.</summary>
        internal static GameObject Asset(Func<GameObject> make)
        {
            List<GameObject> scene = objects;
            bool wasBuilding = building;
            objects = new List<GameObject>();
            building = true;
            try
            {
                return make();
            }
            finally
            {
                objects = scene;
                building = wasBuilding;
            }
        }

        /// <summary>Copies the tree with its components and their field values.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { layer = original.layer, activeSelf = original.activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Component component in original.components)
            {
                Component made = copy.AddComponent(component.GetType());
                for (Type type = component.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(made, field.GetValue(component));
                    }
                }
            }
            for (int i = 0; i < original.transform.childCount; i++)
            {
                Clone(original.transform.GetChild(i).gameObject, copy.transform);
            }
            return copy;
        }

        internal static void Destroy(GameObject gameObject)
        {
            if (!gameObject)
            {
                return;
            }
            for (int i = gameObject.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(gameObject.transform.GetChild(i).gameObject);
            }
            gameObject.transform.SetParent(null);
            gameObject.destroyed = gameObject.transform.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            objects.Remove(gameObject);
        }

        static void LoadPending()
        {
            if (pendingScene == null)
            {
                return;
            }
            activeScene = pendingScene;
            pendingScene = null;
            objects.ToList().ForEach(Destroy);
            routines.Clear();
            Build(() => { scenes[activeScene](); return activeScene; });
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>Runs to the next yield: null waits a frame, WaitForSeconds its time.</summary>
        static void Step(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = Time.frameCount;
            // Only WaitForSeconds delays a routine. Any other yielded value, a nested IEnumerator
            // included, just waits one frame, whereas Unity would run a nested one to its end
            // first.
            routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s per frame, whereas Unity's deltaTime follows the real frame time.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>The top value is left out.</summary>
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    /// <summary>Reads Resources/PATH.png as a blank sprite and Resources/PATH.prefab, small JSON, as an object.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(Sprite))
            {
                // A sprite is found only by checking that its PNG exists, and it carries just the
                // file name with no image data.
                return File.Exists(file + ".png") ? new Sprite { name = Path.GetFileName(path) } as T : null;
            }
            // A prefab here is a small JSON file rather than Unity's serialized asset, so its
            // components keep their default field values.
            return File.Exists(file + ".prefab") ? Engine.Asset(() => Prefab(JsonNode.Parse(File.ReadAllText(file + ".prefab")), null)) as T : null;
        }

        /// <summary>{"name", "components": [type names], "children": [...], "animation": state, "frames": count}</summary>
        static GameObject Prefab(JsonNode node, Transform parent)
        {
            var gameObject = new GameObject((string)node["name"]);
            gameObject.transform.SetParent(parent);
            foreach (JsonNode type in node["components"]?.AsArray() ?? new JsonArray())
            {
                gameObject.AddComponent(typeof(Object).Assembly.GetTypes().First(t => t.Name == (string)type));
            }
            if (node["animation"] is JsonNode state)
            {
                Animator animator = gameObject.GetComponent<Animator>();
                animator.states[(string)state] = Enumerable.Range(0, (int)node["frames"]).Select(i => new Sprite { name = state + "_" + i }).ToArray();
                animator.Play((string)state, 0, 0);
            }
            foreach (JsonNode child in node["children"]?.AsArray() ?? new JsonArray())
            {
                Prefab(child, gameObject.transform);
            }
            return gameObject;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public GameObject[] GetRootGameObjects() => Engine.objects.Where(g => !g.transform.parent).ToArray();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Engine.IsRegistered(sceneName))
            {
                Engine.pendingScene = sceneName;
            }
            else
            {
                Console.Error.WriteLine($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            }
        }
    }
}
