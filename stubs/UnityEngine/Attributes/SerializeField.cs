// Stand-in for Unity's SerializeField (marks a non-public field as serialized; Instantiate, Resources and JsonUtility copy such fields).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {

    }
}
