// Stand-in for Unity's SpriteMask (nothing is masked).
namespace UnityEngine
{
    public class SpriteMask : Renderer { }
}
