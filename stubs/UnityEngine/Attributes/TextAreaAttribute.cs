// Stand-in for Unity's TextAreaAttribute (inspector-only).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class TextAreaAttribute : PropertyAttribute
    {
        /// <summary>
        /// The only constructor here; Unity also takes minLines and maxLines.
        /// </summary>
        public TextAreaAttribute() { }
    }
}
