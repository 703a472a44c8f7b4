// Stands in for Unity's player loop (stand-in only: keeps the scene and steps it a frame at a time), Time, SerializeField and WaitForEndOfFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static List<GameObject> gameObjects = new List<GameObject>();
        internal static List<(MonoBehaviour behaviour, string methodName, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<IEnumerator> coroutines = new List<IEnumerator>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        public static void Step()
        {
            // Each frame is exactly 0.02 s with one FixedUpdate; Unity's frames vary and may run
            // zero or several FixedUpdates.
            Time.time += 0.02f;
            Time.frameCount++;
            var behaviours = gameObjects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            // Enabled is not checked, so disabled behaviours still get Start, FixedUpdate and
            // Update, unlike Unity.
            foreach (var behaviour in behaviours.Where(started.Add))
                Call(behaviour, "Start");
            foreach (var behaviour in behaviours)
                Call(behaviour, "FixedUpdate");
            foreach (var behaviour in behaviours)
                Call(behaviour, "Update");
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                Call(due.behaviour, due.methodName);
            }
            coroutines.RemoveAll(routine => !routine.MoveNext());
        }

        public static void Clear()
        {
            gameObjects.Clear();
            invokes.Clear();
            coroutines.Clear();
            started.Clear();
            OVRInput.states.Clear();
            OVRInput.vibration.Clear();
            Time.time = 0;
            Time.frameCount = 0;
        }

        internal static void Call(object target, string methodName, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, AnyInstance | BindingFlags.DeclaredOnly);
                if (method != null)
                {
                    method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                    return;
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class SerializeField : Attribute
    {
    }

    public class WaitForEndOfFrame
    {
    }
}
