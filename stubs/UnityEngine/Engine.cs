// Stand-in for Unity: the player loop, which Unity runs itself and a host runs here, one RunFrame a
// frame; with Time, Input (whose values the host sets by name), Debug and Cursor.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Invoke
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
            internal float every;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        internal static readonly List<(GameObject target, double at)> destroys = new List<(GameObject, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double now;
        internal static int frame;

        // Whether a time has come, allowing for frame steps that add up in float.
        internal static bool Due(double at) => now >= at - 1e-6;

        // Every object in the loaded scene, in the order made.
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void RunFrame(float deltaTime)
        {
            frame++;
            now += deltaTime;
            Time.deltaTime = Time.fixedDeltaTime = deltaTime;
            var all = objects.SelectMany(g => g.components).ToList();
            foreach (var component in all)
                if (!component.awake && component.isActiveAndEnabled) Enable(component);
            foreach (var component in all)
            {
                if (component.started || !component.isActiveAndEnabled) continue;
                component.started = true;
                Send(component, "Start");
            }
            // Here FixedUpdate and the physics step run exactly once a frame, with that frame's
            // delta. Unity instead runs them zero or more times a frame at its fixed step.
            Send(all, "FixedUpdate");
            Physics.Step(deltaTime);
            Send(all, "Update");
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.owner.gameObject.destroyed || !coroutine.owner.gameObject.activeInHierarchy) coroutine.done = true;
                else if (!coroutine.done && coroutine.ready) coroutine.Step();
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var invoke in invokes.ToList())
            {
                if (invoke.owner.gameObject.destroyed) invokes.Remove(invoke);
                else if (Due(invoke.at))
                {
                    invoke.at += invoke.every;
                    Send(invoke.owner, invoke.method);
                }
            }
            foreach (var destroy in destroys.ToList())
            {
                if (!Due(destroy.at)) continue;
                destroys.Remove(destroy);
                destroy.target.transform.Attach(null);
                foreach (var gone in destroy.target.Family()) gone.destroyed = true;
            }
            objects.RemoveAll(g => g.destroyed);
            Input.EndFrame();
        }

        // What a scene load does first: every object goes.
        internal static void Clear()
        {
            foreach (var gameObject in objects) gameObject.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
        }

        internal static void Enable(Component component)
        {
            component.awake = true;
            Send(component, "OnEnable");
        }

        internal static Coroutine Start(Coroutine coroutine)
        {
            coroutine.Step();
            if (!coroutine.done) coroutines.Add(coroutine);
            return coroutine;
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var method))
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method;
        }

        static void Send(List<Component> components, string message)
        {
            foreach (var component in components)
                if (component.isActiveAndEnabled) Send(component, message);
        }

        // A message to every enabled component of an active object, as a collision sends it.
        internal static void Send(GameObject target, string message, object argument)
        {
            foreach (var component in target.components.ToList())
                if (component.isActiveAndEnabled) Send(component, message, argument);
        }

        // Calls the method of that name, private or not; an exception is printed and the frame goes on.
        internal static void Send(Component component, string message, object argument = null)
        {
            var method = Method(component.GetType(), message);
            if (method == null) return;
            try { method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; internal set; } = 0.02f;
        public static float time => (float)Engine.now;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> values = new Dictionary<string, float>();
        static readonly Dictionary<string, float> lastFrame = new Dictionary<string, float>();

        // The host's part: an axis or button holds this value until set again.
        public static void Set(string name, float value) => values[name] = value;

        /// <summary>
        /// This stub returns the set value at once. In Unity, keyboard axes move toward their
        /// target over several frames according to their sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axisName) => values.GetValueOrDefault(axisName);
        public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0;
        public static bool GetButtonDown(string buttonName) => GetButton(buttonName) && lastFrame.GetValueOrDefault(buttonName) == 0;
        /// <summary>
        /// This stub always gives an empty list, as if no joystick were connected; Unity lists the
        /// connected joysticks.
        /// </summary>
        public static string[] GetJoystickNames() => new string[0];

        internal static void EndFrame()
        {
            lastFrame.Clear();
            foreach (var value in values) lastFrame[value.Key] = value.Value;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }
}
