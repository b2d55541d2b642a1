namespace Evmeno.FrameWork
{
    /// <summary>
    /// UI 설정을 모아놓은 스크립터블 오브젝트 에셋
    /// </summary>
    [System.Serializable]
    public class Ui_C : DataGroupTemplate
    {
        public const string Str = "Ui_C";
        public override string GetTypeNameStr => Str;

        /// <summary>
        /// Default punch power and duration (seconds) of DoTween_C.OnPunch_Func.
        /// </summary>
        public float twn_Power = 0.2f;
        public float twn_Duraion = 0.3f;
    }
}
