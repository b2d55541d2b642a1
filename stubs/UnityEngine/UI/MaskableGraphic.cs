// Stand-in for Unity UI's MaskableGraphic.
namespace UnityEngine.UI
{
    public class MaskableGraphic : Graphic { }
}
