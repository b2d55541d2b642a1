/*
 * Marker attribute that carries no data of its own.
 */
using UnityEngine;

namespace Evmeno
{
    public  class IntToLayerAttribute : PropertyAttribute
    {
    }
   }
