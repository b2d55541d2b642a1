using UnityEngine;

namespace Evmeno.Dialogue
{
    /// <summary>
    /// 대화 테이블 데이터 인터페이스입니다.
    /// </summary>
    public interface IDialogueData
    {
        /// <summary>
        /// 키
        /// </summary>
        public string GetKey { get; }

        /// <summary>
        /// 그룹키
        /// </summary>
        public string GetGroupKey { get; }

        /// <summary>
        /// 이름 키(로컬라이징 쿼리 식별키값입니다.)
        /// </summary>
        public string GetNameLczKey { get; }

        /// <summary>
        /// 설명 키(로컬라이징 쿼리 식별키값입니다.)
        /// </summary>
        public string GetDescLczKey { get; }

        /// <summary>
        /// 화자 종류
        /// </summary>
        public string GetSpeakerType { get; }

        /// <summary>
        /// 화자 애니메이션 트리거
        /// </summary>
        public string GetSpeckerAniTrigger { get; }

        /// <summary>
        /// 버튼 목록
        /// </summary>
        public DialogueButtonData[] GetBtnDataArr { get; }

        /// <summary>
        /// 연속 출력 대사 그룹 ID
        /// </summary>
        public int GetGroupID { get; }

        /// <summary>
        /// 대사 출력 중 딤드를 유지할것인지 여부
        /// </summary>
        public bool IsDimOff { get; }

        /// <summary>
        /// Only setter on the interface; everything else is read-only.
        /// </summary>
        public void SetGroupID_Func(int _id);
    }

    /// <summary>
    /// 대사 출력 방식 종류입니다.
    /// </summary>
    public enum DescPrintType
    {
        /// <summary>
        /// Zero means no print type was chosen.
        /// </summary>
        None = 0,
        Immediately,
        Sequential,
    }

    /// <summary>
    /// 대사 화자 애니메이션 종류입니다.
    /// </summary>
    public enum SpeakerAniType
    {
        /// <summary>
        /// Zero means no speaker animation.
        /// </summary>
        None = 0,
        Idle,
    }
}
