namespace Evmeno.FrameWork
{
    /// <summary>
    /// 기획 설정을 모아놓은 스크립터블 오브젝트 에셋
    /// </summary>
    [System.Serializable]
    public class Define_C : DataGroupTemplate
    {
        public const string Str = "Define_C";
        public override string GetTypeNameStr => Str;

        /// <summary>
        /// Off: the user data is neither loaded from nor written to the save file.
        /// </summary>
        public bool isSaveActivate = true;
    }
}
