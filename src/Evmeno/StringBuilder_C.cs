namespace Evmeno
{
    public static class StringBuilder_C
    {
        /// <summary>
        /// Joins the parts in order; null parts count as empty.
        /// </summary>
        public static string Append_Func(params string[] _strArr) => string.Concat(_strArr);
    }
}
