// Stand-in for Unity's SpriteRenderer (holds sprite and colour; nothing is drawn).
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public SpriteMaskInteraction maskInteraction;

        /// <summary>The sprite's size in world units at the transform, scaled; empty without a sprite.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 _size = sprite != null ? new Vector3(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit, 0f) : Vector3.zero;
                return new Bounds(transform.position, Vector3.Scale(_size, Abs_Func(transform.lossyScale)));
            }
        }
    }
}
