// Stand-in for Odin Inspector's FoldoutGroupAttribute (inspector-only; no effect at run time).
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class FoldoutGroupAttribute : Attribute
    {
        public FoldoutGroupAttribute(string groupName, float order = 0f) { }
    }
}
