// Stand-in for Spine-Unity's inspector attribute marking a string field as an animation name.
using System;

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute
    {
        public string dataField = string.Empty;
        public bool fallbackToTextField;
    }
}
