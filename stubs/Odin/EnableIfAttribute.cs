// Stand-in for Odin Inspector's EnableIfAttribute (inspector-only; no effect at run time).
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class EnableIfAttribute : Attribute
    {
        public EnableIfAttribute(string condition) { }
    }
}
