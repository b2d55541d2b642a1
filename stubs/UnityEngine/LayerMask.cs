// Stand-in for Unity's LayerMask: a bit mask of layers, with the fixed layer table of the project (Unity's built-in layers and "Ground").
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        static readonly Dictionary<int, string> s_Layers = new Dictionary<int, string>
        {
            { 0, "Default" },
            { 1, "TransparentFX" },
            { 2, "Ignore Raycast" },
            { 4, "Water" },
            { 5, "UI" },
            { 11, "Ground" },
        };

        [SerializeField] int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static string LayerToName(int layer) => s_Layers.TryGetValue(layer, out string n) ? n : "";

        public static int NameToLayer(string layerName)
        {
            foreach (var kv in s_Layers)
                if (kv.Value == layerName) return kv.Key;
            return -1;
        }
    }
}
