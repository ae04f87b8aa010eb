// A plain stand-in for Unity's player loop and static services: frames, coroutines, Invoke, Time, Input, Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// Runs the scene: each frame calls Start on components not yet started, then Update on active
    /// enabled MonoBehaviours, then resumes coroutines and due Invokes. A script's exception is
    /// printed and kept in exceptions, and the frame goes on.
    /// </summary>
    public static class Engine {
        internal static int scene;
        internal static int frame;
        internal static List<Transform> roots = new List<Transform>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<(float at, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        static List<Routine> routines = new List<Routine>();
        public static List<Exception> exceptions = new List<Exception>();

        class Routine {
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public int frame;
            public float at;
        }

        /// <summary>A new, empty scene: the old scene's objects are destroyed and the settings reset.</summary>
        public static void NewScene() {
            scene++;
            frame = 0;
            roots = new List<Transform>();
            behaviours = new List<MonoBehaviour>();
            invokes = new List<(float, MonoBehaviour, string)>();
            routines = new List<Routine>();
            exceptions = new List<Exception>();
            Input.Reset();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.quitRequested = false;
            SystemInfo.supportsGyroscope = true;
            AndroidJavaObject.calls.Clear();
        }

        /// <summary>Runs frames until more than the given seconds of frame time have passed.</summary>
        public static void Wait(float seconds) {
            int frames = (int)Math.Floor(seconds / Time.deltaTime + 1e-3) + 1;
            for (int i = 0; i < frames && !Application.quitRequested; i++) {
                Frame();
            }
        }

        public static void Frame() {
            frame++;
            Input.NextFrame();
            foreach (MonoBehaviour behaviour in Live()) {
                if (!behaviour.started) {
                    behaviour.started = true;
                    Guard(() => Call(behaviour, "Start"));
                }
            }
            foreach (MonoBehaviour behaviour in Live()) {
                if (behaviour.started) {
                    Guard(() => Call(behaviour, "Update"));
                }
            }
            foreach (Routine routine in routines.ToList()) {
                if (routines.Contains(routine) && frame >= routine.frame && Time.time >= routine.at - 1e-4f) {
                    Step(routine);
                }
            }
            foreach (var due in invokes.Where(i => Time.time >= i.at - 1e-4f).ToList()) {
                invokes.Remove(due);
                Guard(() => Call(due.target, due.method));
            }
        }

        static List<MonoBehaviour> Live() {
            return behaviours.Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();
        }

        // The first step runs at once, as in Unity.
        internal static void StartCoroutine(IEnumerator enumerator) {
            // A routine records no owner, so deactivating or destroying the object that started it
            // leaves it running, while Unity stops such coroutines.
            Routine routine = new Routine();
            routine.stack.Push(enumerator);
            routines.Add(routine);
            Step(routine);
        }

        // null waits a frame, WaitForSeconds its time, and a yielded IEnumerator runs nested.
        static void Step(Routine routine) {
            try {
                while (routine.stack.Count > 0) {
                    IEnumerator top = routine.stack.Peek();
                    if (!top.MoveNext()) {
                        routine.stack.Pop();
                    } else if (top.Current is IEnumerator nested) {
                        routine.stack.Push(nested);
                    } else {
                        routine.frame = frame + 1;
                        // Any other yielded value waits one frame, as null does, while Unity gives
                        // WaitForEndOfFrame and WaitForFixedUpdate their own timing.
                        routine.at = top.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
                        return;
                    }
                }
            } catch (Exception e) {
                Report(e);
            }
            routines.Remove(routine);
        }

        internal static void Guard(Action action) {
            try {
                action();
            } catch (Exception e) {
                Report(e);
            }
        }

        static void Report(Exception e) {
            if (e is TargetInvocationException && e.InnerException != null) {
                e = e.InnerException;
            }
            exceptions.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }

        internal static MethodInfo FindMethod(Type type, string name) {
            for (; type != null; type = type.BaseType) {
                MethodInfo method = type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (method != null) {
                    return method;
                }
            }
            return null;
        }

        // Calls a method by name, as Unity does for messages; a given argument is converted to the first parameter's type.
        internal static object Call(object target, string name, object value = null) {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null) {
                return null;
            }
            object[] args = method.GetParameters().Select((p, i) => i == 0 && value != null
                ? Convert.ChangeType(value, p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
            return method.Invoke(target, args);
        }

        internal static Transform Walk(List<Transform> level, Transform parent, string path) {
            foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries)) {
                parent = level.FirstOrDefault(t => t.gameObject.name == part) ?? new GameObject(part, parent).transform;
                level = parent.children;
            }
            return parent;
        }

        internal static Transform FindAnywhere(List<Transform> level, string name) {
            foreach (Transform t in level) {
                Transform found = t.gameObject.name == name ? t : FindAnywhere(t.children, name);
                if (found != null) {
                    return found;
                }
            }
            return null;
        }
    }

    public static class Time {
        /// <summary>
        /// deltaTime is fixed at 0.05 s, twenty frames a second, and time is the frame count times
        /// that; in Unity both come from the clock.
        /// </summary>
        public static float deltaTime => 0.05f;
        public static float time => Engine.frame * deltaTime;
    }

    public enum KeyCode { Escape }

    /// <summary>A tap or key press is seen in the frame after it is made.</summary>
    public static class Input {
        static bool tapped, mouseDown;
        static KeyCode? pressed, held;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) {
            return button == 0 && mouseDown;
        }

        public static bool GetKey(KeyCode key) {
            // This is true only in the one frame after Press, as with a key-down, while Unity's
            // GetKey stays true while the key is held.
            return held == key;
        }

        public static void Tap(Vector3 position) {
            mousePosition = position;
            tapped = true;
        }

        public static void Press(KeyCode key) {
            pressed = key;
        }

        internal static void NextFrame() {
            mouseDown = tapped;
            held = pressed;
            tapped = false;
            pressed = null;
        }

        internal static void Reset() {
            tapped = mouseDown = false;
            pressed = held = null;
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application {
        /// <summary>
        /// Unity's internetReachability and SystemInfo.supportsGyroscope are read-only, while here
        /// they are fields the script can set.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool quitRequested;

        // Ends the run: no more frames.
        public static void Quit() {
            quitRequested = true;
            Console.WriteLine("Application.Quit");
        }
    }

    public static class SystemInfo {
        public static bool supportsGyroscope = true;
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public static class Resources {
        // The art is missing: a blank object of that name.
        public static T Load<T>(string path) where T : Object, new() {
            // This never returns null, while Unity's Resources.Load returns null when no asset
            // exists at the path.
            return new T { name = path };
        }
    }
}
