// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer, Sprite and TextMesh: they keep what they would draw, for the host to print.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Sprite : Object
    {
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
