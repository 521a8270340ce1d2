// Stand-in for the Unity engine, which can't be had here: the members that the scripts in src/
// call, and the host's part (Engine.Step runs a frame; SendMessage hands over taps and contacts).
// No physics, rendering or editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's part: the scene's objects and game time; Step runs one frame of the scripts:
    // Start once, Update, then the invokes and coroutines whose time has come.
    public static class Engine
    {
        public static double Time;
        public static List<GameObject> Objects = new List<GameObject>();

        public static void Step(float seconds)
        {
            Time += seconds;
            // Every MonoBehaviour gets Start and Update here even with enabled false; Unity calls
            // neither on a disabled script.
            foreach (var script in Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                script.Frame();
            }
            Objects.RemoveAll(o => o.destroyed);
        }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.Objects.Find(o => o.name == name);

        /// <summary>
        /// A method name that no script has is skipped silently here; Unity's SendMessage by
        /// default reports an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
            {
                script.Call(methodName, value);
            }
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

        internal virtual Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public void Translate(float x, float y, float z)
        {
            position = new Vector3(position.x + x, position.y + y, position.z + z);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Renderer : Behaviour
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class Rigidbody2D : Component
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Behaviour
    {
        private bool started;
        private Dictionary<IEnumerator, double> routines = new Dictionary<IEnumerator, double>();
        private List<(string name, double next, float rate)> invokes = new List<(string, double, float)>();

        public static void print(object message) => Console.WriteLine(message);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
        {
            var copy = new GameObject(original.gameObject.name + "(Clone)") { tag = original.tag };
            copy.components = original.gameObject.components.Select(c => c.CopyTo(copy)).ToList();
            copy.transform.position = position;
            return copy.GetComponent<T>();
        }

        public static void Destroy(GameObject obj) => obj.destroyed = true;

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add((methodName, Engine.Time + time, repeatRate));
        }

        public void StartCoroutine(IEnumerator routine) => Resume(routine);

        public void StopCoroutine(IEnumerator routine) => routines.Remove(routine);

        public void StopAllCoroutines() => routines.Clear();

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CopyTo(owner);
            copy.started = false;
            copy.routines = new Dictionary<IEnumerator, double>();
            copy.invokes = new List<(string, double, float)>();
            return copy;
        }

        internal void Frame()
        {
            if (!started)
            {
                started = true;
                Call("Start");
            }
            Call("Update");
            for (int i = 0; i < invokes.Count; i++)
            {
                var (name, next, rate) = invokes[i];
                if (next <= Engine.Time)
                {
                    invokes[i] = (name, next + rate, rate);
                    Call(name);
                }
            }
            foreach (var (routine, wake) in routines.ToList())
            {
                if (wake <= Engine.Time && routines.ContainsKey(routine))
                {
                    Resume(routine);
                }
            }
        }

        internal void Call(string name, object value = null)
        {
            var method = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        private void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines[routine] = Engine.Time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
            }
            else
            {
                routines.Remove(routine);
            }
        }
    }

    public class WaitForSeconds(float seconds)
    {
        public readonly float seconds = seconds;
    }

    public struct Vector3(float x, float y, float z)
    {
        public float x = x, y = y, z = z;

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();

        // The upper bound is left out.
        public static int Range(int min, int max) => source.Next(min, max);

        /// <summary>
        /// Here the result never reaches max, unlike Unity's float Range, which includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
