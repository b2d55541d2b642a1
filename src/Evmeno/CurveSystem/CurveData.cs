using System;

namespace Evmeno.CurveSystem
{
    /// <summary>
    /// How curve flights of a curve system go: duration is the seconds from start to target.
    /// </summary>
    [Serializable]
    public class CurveData
    {
        public float duration = 0.5f;
    }
}
