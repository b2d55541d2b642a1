// Stand-in for Unity UI's Image (holds its sprite; nothing is drawn).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }
}
