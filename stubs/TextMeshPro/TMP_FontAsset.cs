// Stand-in for TextMeshPro's font asset: a named asset, no glyphs.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }
}
