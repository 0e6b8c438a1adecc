// Stand-in for UnityEngine's CanvasGroup, Sprite and SpriteRenderer: the alpha and colour scripts fade are kept, nothing is drawn.
namespace UnityEngine
{
    public partial class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public partial class Sprite : Object
    {
    }

    public partial class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }
}
