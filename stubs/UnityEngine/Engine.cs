// Stands in for the Unity engine: the scene, the frame loop, coroutines, time, input and quitting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The host's side of the engine: makes scenes and prefabs and steps frames
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        static List<Routine> routines = new List<Routine>();
        static double time;
        static int frame;
        // Physics runs in steps of 0.02 s: none in a short frame, more in a long one
        const float FixedStep = 0.02f;
        static double physicsDue;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
            public int frame;
        }

        public static GameObject[] Objects
        {
            get { return objects.ToArray(); }
        }

        public static void NewScene()
        {
            // A disabled behaviour loses its coroutines here. Unity keeps them running and stops
            // them only when the object is deactivated or destroyed.
            objects.Clear();
            destroyQueue.Clear();
            routines.Clear();
            Physics2D.touching.Clear();
            Input.Clear();
            Input.axes.Clear();
            Application.quitRequested = false;
            physicsDue = 0;
        }

        // An object outside the scene: no messages, no physics until it is instantiated
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        // One frame: Start for new behaviours, the physics steps due, Update, coroutines, then the destroys
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds;
            time += seconds;
            frame++;
            physicsDue += seconds;
            foreach (var behaviour in Behaviours())
            {
                if (!behaviour.started && Receives(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            while (physicsDue >= FixedStep - 0.0001)
            {
                physicsDue -= FixedStep;
                SendToStarted("FixedUpdate");
                Physics2D.Step(FixedStep);
            }
            SendToStarted("Update");
            foreach (var routine in routines.ToArray())
            {
                if (!Receives(routine.owner))
                {
                    routines.Remove(routine);
                }
                else if (routine.resumeAt <= time + 0.0001 && routine.frame < frame)
                {
                    Resume(routine);
                }
            }
            foreach (var obj in destroyQueue.ToArray())
            {
                var gameObject = (GameObject)obj;
                gameObject.destroyed = true;
                gameObject.components.ForEach(component => component.destroyed = true);
                objects.Remove(gameObject);
            }
            destroyQueue.Clear();
            Input.Clear();
        }

        // A message to every started behaviour still active in the scene
        static void SendToStarted(string message)
        {
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.started && Receives(behaviour))
                {
                    Send(behaviour, message);
                }
            }
        }

        internal static void Add(GameObject gameObject)
        {
            gameObject.inScene = true;
            objects.Add(gameObject);
            gameObject.AwakeAll();
        }

        internal static bool Receives(Component component)
        {
            return component && component.enabled && component.gameObject.activeSelf && component.gameObject.inScene;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var behaviours = new List<MonoBehaviour>();
            foreach (var gameObject in objects)
            {
                foreach (var component in gameObject.components)
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        behaviours.Add(behaviour);
                    }
                }
            }
            return behaviours;
        }

        // Calls a message by name, private ones included; an exception is written to standard error
        internal static object Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
                return null;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine routine)
        {
            bool running;
            try
            {
                running = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                running = false;
            }
            if (!running)
            {
                routines.Remove(routine);
                return;
            }
            // Anything yielded other than WaitForSeconds resumes next frame here, while Unity
            // waits for a yielded nested coroutine to finish.
            var wait = routine.body.Current as WaitForSeconds;
            routine.resumeAt = time + (wait == null ? 0 : wait.seconds);
            routine.frame = frame;
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Application
    {
        // Set when the game asks to quit, for the host to see
        public static bool quitRequested;

        /// <summary>
        /// Only raises the flag here, where Unity's Quit ends the player.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public static class Input
    {
        static HashSet<string> pressed = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        // True only in the frame the button was pressed
        public static bool GetButtonDown(string buttonName)
        {
            return pressed.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }

        // Host: the button goes down in the next frame
        public static void PressButton(string buttonName)
        {
            pressed.Add(buttonName);
        }

        // Host: the axis is held at this value until changed
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void Clear()
        {
            pressed.Clear();
        }
    }
}
