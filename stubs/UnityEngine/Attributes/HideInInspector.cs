// Stand-in for Unity's HideInInspector (inspector-only).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {

    }
}
