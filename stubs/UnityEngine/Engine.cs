// Stand-in for the Unity engine's player loop and physics (UnityEngine). The host registers the scenes in
// build order, each with a function that builds its objects, and steps frames of simulated time. A frame:
// Start for scripts that have not started, FixedUpdate, the physics step, Update, coroutines, OnGUI, then a
// pending scene load. Messages are the scripts' methods found by name, sent to active objects only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 0.02f;

        public static int frame { get; private set; }
        public static bool touching { get; private set; }
        public static bool quit;

        // The loaded scene's objects, in the order they were made.
        public static readonly List<GameObject> objects = new List<GameObject>();

        class Routine
        {
            public IEnumerator body;
            public int frame;
            public float resumeAt;
        }

        static List<(string name, Action build)> scenes;
        static int? pendingScene;
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Registers the scenes in build order and loads the first.
        public static void Begin(params (string name, Action build)[] buildOrder)
        {
            scenes = buildOrder.ToList();
            frame = 0;
            quit = false;
            Load(0);
        }

        public static T Find<T>() where T : Component
        {
            return objects.Where(o => o.active).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / step); frames > 0 && !quit; frames--)
                Step();
        }

        // A touch of the screen for one frame.
        public static void Tap()
        {
            touching = true;
            Step();
            touching = false;
        }

        // A click of the UI, where there is one, comes with the frame's Update, as Unity's event system's does.
        public static void Step(Action click = null)
        {
            frame++;
            List<MonoBehaviour> scripts = objects.Where(o => o.active).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start", null);
            }
            Send(scripts, "FixedUpdate");
            Physics();
            click?.Invoke();
            Send(scripts, "Update");
            foreach (Routine routine in routines.ToList())
                if (routine.frame < frame && routine.resumeAt <= Time.time)
                {
                    routines.Remove(routine);
                    Resume(routine);
                }
            Send(scripts, "OnGUI");
            if (pendingScene != null)
                Load(pendingScene.Value);
        }

        internal static void LoadScene(string name)
        {
            pendingScene = scenes.FindIndex(s => s.name == name);
        }

        internal static void LoadScene(int index)
        {
            pendingScene = index;
        }

        // The old scene's objects, coroutines and contacts are gone before the new scene is built.
        static void Load(int index)
        {
            pendingScene = null;
            objects.Clear();
            routines.Clear();
            contacts.Clear();
            scenes[index].build();
            Console.WriteLine("scene loaded: " + scenes[index].name);
        }

        // Runs to the first yield; null resumes the next frame, WaitForSeconds after that much time.
        internal static void StartCoroutine(IEnumerator body)
        {
            Resume(new Routine { body = body });
        }

        static void Resume(Routine routine)
        {
            if (!routine.body.MoveNext())
                return;
            routine.frame = frame;
            routine.resumeAt = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            routines.Add(routine);
        }

        static void Send(List<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour script in scripts)
                if (script.gameObject.active)
                    Call(script, message, null);
        }

        static void Message(GameObject target, string message, object argument)
        {
            if (target.active)
                foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToList())
                    Call(script, message, argument);
        }

        static void Call(MonoBehaviour script, string message, object argument)
        {
            (Type, string) key = (script.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new[] { argument }, null);
        }

        // Gravity of -9.81 and velocity move the bodies that are not kinematic. Contacts need a Rigidbody on
        // one side: between solids one that is not kinematic, where one side is a trigger any.
        static void Physics()
        {
            List<Collider> colliders = objects.Where(o => o.active).Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToList();
            foreach (Rigidbody body in colliders.Select(c => c.GetComponent<Rigidbody>()).Where(Dynamic))
            {
                if (body.useGravity)
                    body.velocity.y -= 9.81f * step;
                body.transform.Translate(body.velocity * step);
            }

            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody bodyA = a.GetComponent<Rigidbody>(), bodyB = b.GetComponent<Rigidbody>();
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool reacts = trigger ? !(a.isTrigger && b.isTrigger) && (bodyA != null || bodyB != null) : Dynamic(bodyA) || Dynamic(bodyB);
                    if (!reacts || !Overlap(a, b))
                        continue;
                    now.Add((a, b));
                    if (!trigger)
                    {
                        if (Dynamic(bodyA))
                            PushOut(a, b);
                        else
                            PushOut(b, a);
                    }
                    if (!contacts.Contains((a, b)))
                        Contact(a, b, "Enter");
                }
            HashSet<(Collider, Collider)> ended = contacts;
            contacts = now;
            foreach ((Collider a, Collider b) in ended.Where(pair => !now.Contains(pair)))
                Contact(a, b, "Exit");
        }

        static bool Dynamic(Rigidbody body)
        {
            return body != null && !body.isKinematic;
        }

        static void Contact(Collider a, Collider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Message(a.gameObject, "OnTrigger" + phase, b);
                Message(b.gameObject, "OnTrigger" + phase, a);
            }
            else
            {
                Message(a.gameObject, "OnCollision" + phase, new Collision(b.gameObject));
                Message(b.gameObject, "OnCollision" + phase, new Collision(a.gameObject));
            }
        }

        // A box from position and localScale; a quarter turn about Y swaps its sizes along x and z.
        public static (Vector3 min, Vector3 max) Box(Transform transform)
        {
            Vector3 size = transform.localScale;
            if (Math.Abs(transform.eulerAngles.y % 180) == 90)
                size = new Vector3(size.z, size.y, size.x);
            return (transform.position - size * 0.5f, transform.position + size * 0.5f);
        }

        static bool Overlap(Collider a, Collider b)
        {
            (Vector3 minA, Vector3 maxA) = Box(a.transform);
            (Vector3 minB, Vector3 maxB) = Box(b.transform);
            for (int axis = 0; axis < 3; axis++)
                if (minA[axis] >= maxB[axis] || minB[axis] >= maxA[axis])
                    return false;
            return true;
        }

        // A body whose centre is above the box's top is lifted onto it, as a ball rolls onto a step lower
        // than its radius; any other is pushed out along the shallowest axis. It loses its velocity along it.
        static void PushOut(Collider body, Collider solid)
        {
            (Vector3 minA, Vector3 maxA) = Box(body.transform);
            (Vector3 minB, Vector3 maxB) = Box(solid.transform);
            Vector3 position = body.transform.position;
            int pushAxis = 1;
            float push = maxB.y - minA.y;
            if (position.y <= maxB.y)
                for (int axis = 0; axis < 3; axis++)
                {
                    float depth = position[axis] < (minB[axis] + maxB[axis]) / 2 ? minB[axis] - maxA[axis] : maxB[axis] - minA[axis];
                    if (axis == 0 || Math.Abs(depth) < Math.Abs(push))
                    {
                        pushAxis = axis;
                        push = depth;
                    }
                }
            position[pushAxis] += push;
            body.transform.position = position;
            Rigidbody rigidbody = body.GetComponent<Rigidbody>();
            rigidbody.velocity[pushAxis] = 0;
        }
    }
}
