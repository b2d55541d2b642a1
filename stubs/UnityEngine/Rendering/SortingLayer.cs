// Stand-in for Unity's SortingLayer (no project settings here: a layer name gets the next id when first named;
// "Default" is 0; value = id).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct SortingLayer
    {
        static readonly List<string> nameList = new List<string> { "Default" };

        public static int NameToID(string _name)
        {
            if (string.IsNullOrEmpty(_name)) return 0;
            int _index = nameList.IndexOf(_name);
            if (_index >= 0) return _index;
            nameList.Add(_name);
            return nameList.Count - 1;
        }
    }
}
