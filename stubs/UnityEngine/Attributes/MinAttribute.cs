// Stand-in for Unity's MinAttribute (inspector-only).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class MinAttribute : PropertyAttribute
    {
        /// <summary>
        /// The minimum is dropped here; Unity keeps it in a min field.
        /// </summary>
        public MinAttribute(float min) { }
    }
}
