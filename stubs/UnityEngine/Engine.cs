// Plain stand-in for the Unity engine: a scene of GameObjects, their components, and a loop stepped
// in 0.02 s of game time that sends Start, FixedUpdate, Update and the 2D trigger messages by name,
// runs Invoke and coroutines, and moves Rigidbody2Ds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unlike Unity, which sends OnEnable or OnDisable and stops the object's coroutines on
        /// deactivation, this stub only flips the flag, and timers and coroutines already scheduled
        /// still run.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => scene.Find(o => o.activeSelf && o.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => scene.Find(o => o.activeSelf && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.At(time, () => Engine.Send(this, methodName));

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Engine.At(routine.Current is WaitForSeconds wait ? wait.seconds : Engine.step, () => StartCoroutine(routine));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>The host's side of the engine: a new empty scene, and one step of the loop.</summary>
    public static class Engine
    {
        public const float step = 0.02f;
        static readonly List<(float due, Action action)> timers = new List<(float, Action)>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void NewScene()
        {
            GameObject.scene.Clear();
            timers.Clear();
            touching.Clear();
            Input.held.Clear();
            Time.frame = 0;
            Screen.width = Screen.height = 0;
        }

        public static void Step()
        {
            // Unlike Unity, no Awake or OnEnable is ever sent, and Update runs exactly once per
            // 0.02 s step, not once per rendered frame.
            Broadcast("Start");
            Broadcast("FixedUpdate");
            Physics();
            Broadcast("Update");
            for (var due = Due(); due >= 0; due = Due())
            {
                var action = timers[due].action;
                timers.RemoveAt(due);
                action();
            }
            Time.frame++;
        }

        internal static void At(float delay, Action action) => timers.Add((Time.time + delay, action));

        static int Due() => timers.FindIndex(t => t.due <= Time.time + step / 2);

        internal static void Send(object target, string message, params object[] args) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);

        static void Broadcast(string message)
        {
            foreach (var behaviour in Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!behaviour.gameObject.activeSelf) continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
                if (message != "Start") Send(behaviour, message);
            }
        }

        static IEnumerable<GameObject> Active() => GameObject.scene.Where(o => o.activeSelf).ToList();

        static void Physics()
        {
            foreach (var body in Active().Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                // Unlike Unity's Rigidbody2D, there is no gravity and no collision response; the
                // body only moves by velocity × 0.02 each step.
                body.transform.position += new Vector3(body.velocity.x * step, body.velocity.y * step, 0);
                var box = body.GetComponent<BoxCollider2D>();
                foreach (var other in Active().Select(o => o.GetComponent<BoxCollider2D>()).Where(c => c != null && c != box))
                {
                    bool was = touching.Contains((box, other)), now = Overlap(box, other);
                    if (now) touching.Add((box, other)); else touching.Remove((box, other));
                    var message = now ? (was ? "OnTriggerStay2D" : "OnTriggerEnter2D") : (was ? "OnTriggerExit2D" : null);
                    if (message == null) continue;
                    // Unity sends trigger messages to both objects, and only when one collider is
                    // marked as a trigger. This stub has no such flag and tells only the other
                    // object, passing the moving body's box.
                    foreach (var behaviour in other.gameObject.components.OfType<MonoBehaviour>())
                        Send(behaviour, message, box);
                }
            }
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b) =>
            Math.Abs(a.transform.position.x - b.transform.position.x) < (a.size.x + b.size.x) / 2 &&
            Math.Abs(a.transform.position.y - b.transform.position.y) < (a.size.y + b.size.y) / 2;
    }
}
