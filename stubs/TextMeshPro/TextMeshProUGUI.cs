// Stand-in for TextMeshPro's canvas (UI) text: a TMP_Text holder.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
