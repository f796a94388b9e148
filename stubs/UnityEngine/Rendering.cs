// Stands in for the Unity engine: renderers, materials, the animator and the camera, with nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(string name)
        {
            this.name = name;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0;
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class Animator : Component
    {
        public float speed = 1;

        // The triggers it got, for the host to show
        public List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class Camera : Component
    {
    }
}
