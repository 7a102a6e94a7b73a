// Stand-in for Unity's player loop, with the host-facing Engine class (Step/Run of simulated
// 1/60 s frames), and for Time, Input, Debug, Application, QualitySettings and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const double FrameTime = 1.0 / 60.0;
        internal const double FixedStep = 0.02;

        internal static List<GameObject> sRoots = new List<GameObject>();
        internal static List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> sCoroutines = new List<Coroutine>();
        internal static List<Invocation> sInvokes = new List<Invocation>();
        internal static List<Camera> sCameras = new List<Camera>();
        internal static double sTime;
        internal static double sFixedTime;
        internal static bool sInFixed;
        internal static string sPendingScene;
        private static bool sInFrame;
        private static int sFixedSteps;
        private static readonly List<KeyValuePair<Object, double>> sDestroys = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();

        internal class Invocation
        {
            public MonoBehaviour mOwner;
            public string mName;
            public double mTime;
        }

        public static int frameCount { get; private set; }

        // One frame: Starts, fixed steps with physics, Update, coroutines, Invokes, tweens,
        // LateUpdate, then deferred destroys and a pending scene load.
        public static void Step()
        {
            sInFrame = true;
            frameCount++;
            sTime = frameCount * FrameTime;
            Input.BeginFrame();
            RunStarts();
            while ((sFixedSteps + 1) * FixedStep <= sTime + 1e-9)
            {
                sFixedSteps++;
                sFixedTime = sFixedSteps * FixedStep;
                sInFixed = true;
                RunStarts();
                Broadcast("FixedUpdate");
                Physics.Step();
                sInFixed = false;
            }
            Broadcast("Update");
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (!c.mDone && (!c.mOwner || !c.mOwner.gameObject.activeInHierarchy))
                {
                    c.mDone = true;
                }
                if (!c.mDone && c.Ready())
                {
                    c.Advance();
                }
            }
            foreach (Invocation i in sInvokes.ToArray())
            {
                if (i.mTime <= sTime + 1e-6 && sInvokes.Remove(i) && i.mOwner && !Call(i.mOwner, i.mName, null))
                {
                    Debug.LogError("Trying to Invoke method: " + i.mOwner.GetType().Name + "." + i.mName + " couldn't be called.");
                }
            }
            DG.Tweening.DOTween.Step((float)FrameTime);
            Broadcast("LateUpdate");
            foreach (KeyValuePair<Object, double> d in sDestroys.ToArray())
            {
                if (d.Value <= sTime + 1e-6)
                {
                    sDestroys.Remove(d);
                    d.Key.DestroyNow();
                }
            }
            if (sPendingScene != null)
            {
                string scene = sPendingScene;
                sPendingScene = null;
                LoadScene(scene);
            }
            Input.EndFrame();
            sBehaviours.RemoveAll(b => b.mDestroyed);
            sCoroutines.RemoveAll(c => c.mDone);
            sCameras.RemoveAll(c => c.mDestroyed);
            Physics.Prune();
            sInFrame = false;
        }

        public static void Run(float seconds)
        {
            double end = sTime + seconds;
            while (sTime < end - 1e-6)
            {
                Step();
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            sDestroys.Add(new KeyValuePair<Object, double>(obj, sTime + t));
        }

        internal static void RequestScene(string name)
        {
            if (sInFrame)
            {
                sPendingScene = name;
            }
            else
            {
                LoadScene(name);
            }
        }

        private static void LoadScene(string name)
        {
            Action builder = SceneManagement.SceneManager.Builder(name);
            foreach (GameObject root in sRoots.ToArray())
            {
                if (!root.mDontDestroy)
                {
                    root.DestroyNow();
                }
            }
            builder();
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b)
            {
                sBehaviours.Add(b);
            }
            else if (c is Camera cam)
            {
                sCameras.Add(cam);
            }
            else if (c is Rigidbody rb)
            {
                Physics.sBodies.Add(rb);
            }
            else if (c is Collider col)
            {
                Physics.sColliders.Add(col);
            }
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (!b.mStarted && b.mAwoken && b.isActiveAndEnabled)
                {
                    b.mStarted = true;
                    MethodInfo m = Method(b.GetType(), "Start");
                    if (m != null && Invoke(b, m, null) is IEnumerator routine)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (b.mStarted && b.isActiveAndEnabled)
                {
                    MethodInfo m = Method(b.GetType(), message);
                    if (m != null)
                    {
                        Invoke(b, m, null);
                    }
                }
            }
        }

        // Sends a message to the enabled behaviours of an active object.
        internal static void Send(GameObject go, string message, object arg)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c is MonoBehaviour b && b.isActiveAndEnabled)
                {
                    Call(b, message, arg);
                }
            }
        }

        // Calls a method by name (any visibility, declared on the class or a base class); false if none.
        internal static bool Call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null)
            {
                return false;
            }
            Invoke(b, m, arg);
            return true;
        }

        private static object Invoke(MonoBehaviour b, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return null;
            }
        }

        private static MethodInfo Method(Type type, string name)
        {
            if (sMethods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            sMethods[(type, name)] = found;
            return found;
        }
    }

    public static class Time
    {
        public static float time { get { return (float)(Engine.sInFixed ? Engine.sFixedTime : Engine.sTime); } }
        public static float deltaTime { get { return Engine.sInFixed ? fixedDeltaTime : (float)Engine.FrameTime; } }
        public static float fixedDeltaTime { get { return (float)Engine.FixedStep; } }
        /// <summary>
        /// This value is only stored. Time.time, deltaTime, Invoke and WaitForSeconds run at the
        /// same speed whatever it is, unlike Unity, where 0 freezes scaled time.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// This gives simulated time, the same as Time.time outside fixed steps, not the wall-clock
        /// time Unity reports.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)Engine.sTime; } }
        public static int frameCount { get { return Engine.frameCount; } }
    }

    public static class Input
    {
        private static readonly bool[] sDown = new bool[3];
        private static readonly bool[] sUp = new bool[3];
        private static readonly bool[] sHeld = new bool[3];
        private static readonly bool[] sNextDown = new bool[3];
        private static readonly bool[] sNextUp = new bool[3];

        /// <summary>
        /// Always zero in this stub, unlike Unity, which gives the pointer's screen position.
        /// </summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetMouseButtonDown(int button) { return sDown[button]; }
        public static bool GetMouseButtonUp(int button) { return sUp[button]; }
        public static bool GetMouseButton(int button) { return sHeld[button]; }

        public static void SetMouseButtonDown(int button)
        {
            sNextDown[button] = true;
            sHeld[button] = true;
        }

        public static void SetMouseButtonUp(int button)
        {
            sNextUp[button] = true;
            sHeld[button] = false;
        }

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                sDown[i] = sNextDown[i];
                sUp[i] = sNextUp[i];
                sNextDown[i] = false;
                sNextUp[i] = false;
            }
        }

        internal static void EndFrame()
        {
            Array.Clear(sDown);
            Array.Clear(sUp);
        }
    }

    // Logs go to stderr, one line each; stdout is the host's screen.
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e.ToString().Replace("\n", " | ")); }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer, Android
    }

    public static class Application
    {
        /// <summary>
        /// This value is only stored. Frames here are always 1/60 s of simulated time, whereas
        /// Unity paces the player by it.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Fixed to LinuxPlayer whatever the host OS is, unlike Unity, which reports the platform
        /// it actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public static class QualitySettings
    {
        private static int sLevel;

        /// <summary>
        /// Only the index is recorded: applyExpensiveChanges is ignored and no settings change,
        /// unlike Unity, which applies the level's settings.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { sLevel = index; }
        public static int GetQualityLevel() { return sLevel; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        /// <summary>
        /// The result includes roots marked to survive scene loads. Unity keeps those in a separate
        /// scene and leaves them out of the active scene's roots.
        /// </summary>
        public GameObject[] GetRootGameObjects() { return Engine.sRoots.FindAll(g => !g.mDestroyed).ToArray(); }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> sBuilders = new Dictionary<string, Action>();
        private static string sActive = "";

        public static void RegisterScene(string name, Action builder) { sBuilders[name] = builder; }
        public static Scene GetActiveScene() { return new Scene { name = sActive }; }
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }

        internal static Action Builder(string name)
        {
            if (!sBuilders.TryGetValue(name, out Action builder))
            {
                // An unregistered scene throws here, and when the load was deferred to the end of
                // a frame the exception escapes Engine.Step. Unity only logs an error for a scene
                // it cannot load.
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been registered.");
            }
            sActive = name;
            return builder;
        }
    }
}
