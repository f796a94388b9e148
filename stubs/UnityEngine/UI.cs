// Stands in for the Unity engine: the UI images and texts, with nothing drawn.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Component
    {
        public string text;
    }
}
