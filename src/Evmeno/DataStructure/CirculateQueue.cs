using System;
using UnityEngine;

namespace Evmeno.DataStructure
{
    /// <summary>
    /// Items set in the inspector, gone through in a circle: a dequeue moves the current place on.
    /// </summary>
    [Serializable]
    public class CirculateQueue<T>
    {
        [SerializeField] private T[] itemArr = new T[0];

        private int circulateID;

        /// <summary>
        /// The place of the current item, 0 for the first.
        /// </summary>
        public int GetCirculateID => circulateID;

        public T GetCurrentItem => itemArr[circulateID];

        /// <summary>
        /// Moves one place on (back with _isReverse) and returns the item now current. Past an end
        /// it wraps round with _isCirculate; without it, it stays on the end item.
        /// </summary>
        public T Dequeue_Func(bool _isReverse, bool _isCirculate)
        {
            int nextID = circulateID + (_isReverse ? -1 : 1);
            if (nextID < 0 || itemArr.Length <= nextID)
                nextID = _isCirculate ? (nextID + itemArr.Length) % itemArr.Length : circulateID;
            circulateID = nextID;
            return GetCurrentItem;
        }
    }
}
