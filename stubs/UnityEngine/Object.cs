// Stands in for the Unity engine: objects, components and behaviours.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // False for null or destroyed objects, as in the engine
        public static implicit operator bool(Object obj)
        {
            return (object)obj != null && !obj.destroyed;
        }

        // Puts a copy of the object into the scene: its tag, its components with their field values
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)", false);
            copy.tag = original.tag;
            copy.transform.position = position;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.localEulerAngles = rotation.eulerAngles;
            foreach (var component in original.components)
            {
                // MemberwiseClone is shallow: lists and references to the original's other
                // components stay shared with the copy, whereas Unity copies serialized fields and
                // points references within the object at the copy's own components.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = false;
                    behaviour.started = false;
                }
                copy.components.Add(clone);
            }
            copy.SetActive(original.activeSelf);
            Engine.Add(copy);
            return copy;
        }

        // Removes the object at the end of the frame
        public static void Destroy(Object obj)
        {
            Engine.destroyQueue.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform = new Transform();
        internal List<Component> components = new List<Component>();
        internal bool inScene;
        bool active = true;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            if (inScene)
            {
                Engine.Add(this);
            }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public void SetActive(bool value)
        {
            // Only Awake is sent here; Unity also calls OnEnable and OnDisable when an object is
            // switched on or off.
            active = value;
            AwakeAll();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent<Component>(required.type) == null)
                {
                    AddComponent(required.type);
                }
            }
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            AwakeAll();
            return component;
        }

        public T GetComponent<T>()
        {
            return GetComponent<T>(typeof(T));
        }

        T GetComponent<T>(Type type)
        {
            foreach (var component in components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        // Awake for each behaviour the first time its object is active in the scene
        internal void AwakeAll()
        {
            if (!inScene || !active || destroyed)
            {
                return;
            }
            foreach (var component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Engine.Send(behaviour, "Awake");
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        /// <summary>
        /// Every component has enabled in this stub; in Unity only behaviours, renderers, colliders
        /// and some other kinds have it.
        /// </summary>
        public bool enabled = true;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        // Runs the named IEnumerator method at once up to its first yield
        public void StartCoroutine(string methodName)
        {
            Engine.StartCoroutine(this, Engine.Send(this, methodName) as System.Collections.IEnumerator);
        }
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class RequireComponent : Attribute
    {
        internal Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }
}
