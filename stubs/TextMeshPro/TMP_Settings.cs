// Stand-in for TextMeshPro's settings: only the default font asset, a blank font made on first use.
using UnityEngine;

namespace TMPro
{
    public static class TMP_Settings
    {
        private static TMP_FontAsset baseDefaultFontAsset;

        public static TMP_FontAsset defaultFontAsset
        {
            get
            {
                if (baseDefaultFontAsset == null)
                {
                    baseDefaultFontAsset = ScriptableObject.CreateInstance<TMP_FontAsset>();
                    baseDefaultFontAsset.name = "Default Font";
                }
                return baseDefaultFontAsset;
            }
        }
    }
}
