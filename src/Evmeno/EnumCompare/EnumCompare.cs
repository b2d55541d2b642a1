/*
 * Compares enum keys by delegating both equality and hashing to the default comparer for K, so
 * results match what a dictionary would use anyway.
 */
using System;
using System.Collections.Generic;

namespace Evmeno.EnumCompare
{
    /// <summary>
    /// Equality comparer for enum dictionary keys.
    /// </summary>
    public class EnumCompare<K> : IEqualityComparer<K> where K : struct, IConvertible
    {
        /// <summary>
        /// Holds no state, so this one instance can serve every dictionary keyed by K.
        /// </summary>
        public static readonly EnumCompare<K> Instance = new EnumCompare<K>();

        public bool Equals(K _x, K _y) => EqualityComparer<K>.Default.Equals(_x, _y);

        public int GetHashCode(K _obj) => EqualityComparer<K>.Default.GetHashCode(_obj);
    }
}
