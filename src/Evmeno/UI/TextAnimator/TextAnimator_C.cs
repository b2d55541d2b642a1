namespace Evmeno.UI.TextAnimator
{
    public static class TextAnimator_C
    {
        #region TextMeshPro Modules...
        private const string WAVE_START = "<wave>";
        /// <summary>
        /// Passes the start tag, the text and the end tag to StringBuilder_C.Append_Func, in that
        /// order, for wave markup.
        /// </summary>
        public static string GetWave_Func(string _str) => StringBuilder_C.Append_Func(WAVE_START, _str, WAVE_END);

        private const string WAVE_END = "</wave>";
        #endregion // ...TextMeshPro Modules
    }
}
