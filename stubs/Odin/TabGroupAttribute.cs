// Stand-in for Odin Inspector's TabGroupAttribute (inspector-only; no effect at run time).
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class TabGroupAttribute : Attribute
    {
        public TabGroupAttribute(string tab) { }
    }
}
