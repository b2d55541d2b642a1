/*
 * Holds log settings as a data group asset named Log_C, with defaults of 10, 120 and 5 for three
 * play-time values.
 */
using UnityEngine;

namespace Evmeno.FrameWork
{
    /// <summary>
    /// 로그 설정을 모아놓은 스크립터블 오브젝트 에셋
    /// </summary>
    [System.Serializable]
    public class Log_C : DataGroupTemplate
    {
        public const string KrStr = "로그";
        public const string Str = "Log_C";
        public override string GetTypeNameStr => Str;

        public float playTimeSecInterval = 10f;
        public int playTimeMinMax = 120;
        public int playTimeMinInterval = 5;
    }
}
