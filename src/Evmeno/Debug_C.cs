namespace Evmeno
{
    public class Debug_C
    {
        /// <summary>
        /// How much the database manager lets print.
        /// </summary>
        public enum PrintLogType
        {
            Common,
        }

        /// <summary>
        /// Called by the database manager before its tables load. Nothing in this project logs
        /// through Debug_C, so there is nothing to set up.
        /// </summary>
        public static void Init_Func(object _owner) { }
    }
}
