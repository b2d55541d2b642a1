// Stand-in for Unity's DisallowMultipleComponent (editor check; no effect here).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class DisallowMultipleComponent : Attribute
    {

    }
}
