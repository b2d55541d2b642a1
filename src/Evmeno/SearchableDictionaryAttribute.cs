/*
 * Marker attribute for fields or properties, applied once per member and inherited.
 */
using System;
using UnityEngine;

namespace Evmeno
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, 
        Inherited = true, AllowMultiple = false)]
    
    public sealed class SearchableDictionaryAttribute : Attribute
    {

    }
}
