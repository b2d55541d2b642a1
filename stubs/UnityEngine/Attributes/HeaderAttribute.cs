// Stand-in for Unity's HeaderAttribute (inspector-only).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The header text is dropped here; Unity keeps it in a header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }
}
