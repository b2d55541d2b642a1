// Stand-in for TextMeshPro's world-space text: a TMP_Text holder.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
