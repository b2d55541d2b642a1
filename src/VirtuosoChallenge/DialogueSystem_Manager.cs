using System;
using System.Collections;
using System.Collections.Generic;
using Evmeno;
using Evmeno.Dialogue;
using Evmeno.FrameWork;
using Evmeno.SDK;
using Evmeno.Sound;
using KoreanTyper;
using Sirenix.OdinInspector;
using UnityEngine;
using VirtuosoChallenge;



namespace VirtuosoChallenge
{
    /// <summary>
    /// 대화 버튼 래퍼 데이터
    /// - Dialogue 본체는 그대로 두고,
    /// - RedBall 전용 확장값만 별도 레이어에서 관리
    /// </summary>
    [Serializable]
    public class DialogueButtonData : Evmeno.Dialogue.DialogueButtonData
    {
        public string lczKey;
        public BtnType btnType;
        public string nextDialogueKey;
        public string callbackKey;

        // RedBall에서는 별도 핸들러 추가 없이 기본 버튼 타입만 사용
        public override string GetLczKey => lczKey;
        public override BtnType GetBtnType => btnType;
        public override string GetNextDialogueDataKey => nextDialogueKey;
        public override string GetCallbackKey => callbackKey;
    }


    /// <summary>
    /// RedBall 전용 대화 시스템 매니저
    /// - 에셋 공용 DialogueSystem_Manager에 필요한 전용 파라미터를 추가하기 위해 별도 래퍼로 사용
    /// - 대화창 위치/꼬리 표시 같은 연출 옵션을 확장
    /// </summary>
    public class DialogueSystem_Manager : Evmeno.Dialogue.DialogueSystem_Manager
    {
        // RedBall 대화 연출 전역 진입점
        public static DialogueSystem_Manager Instance;
        private UI_Dialogue_Script uiClass;



        public override void Init_Func(int _layer)
        {
            base.Init_Func(_layer);

            // Only the layer-0 instance becomes the static Instance. The cast assumes the assigned
            // UI is a UI_Dialogue_Script, otherwise SetData_Func throws a NullReferenceException.
            if (_layer == 0)
            {
                Instance = this;
                uiClass = uiDialogueClass as UI_Dialogue_Script;
                uiClass.SetData_Func(this);
            }
        }



        /// <summary>
        /// 매니저 팝업 형식으로 진행되는 대화창인 경우 호출
        /// - 원래 DialogueSystem_Manager의 기본 OnDialogue_Func에서
        /// - RedBall UI의 위치/꼬리 표시 변경을 위한 최종 진입점
        /// </summary>
        public void OnDialogue_Func(Vector2 _pos, string _dataKey, Func<string, int, string, string, bool> _onBtnSelectDel = null, Action<string, string> _doneDel = null, bool _isTail = true)
        {
            // Position and tail must be set before the base dialogue starts, so the bubble appears
            // in place on its first frame.
            uiClass.SetPos_Func(_pos, _isTail);
            OnDialogue_Func(_dataKey, _onBtnSelectDel, _doneDel);
        }
    }



    /// <summary>
    /// 화자 UI
    /// </summary>
    public class Dialogue_Speaker : Evmeno.Dialogue.Dialogue_Speaker
    {
    }


    /// <summary>
    /// 대화형식의 버튼 UI
    /// </summary>
    public class UI_Dialogue_Button : Evmeno.Dialogue.UI_Dialogue_Button
    {
    }


    /// <summary>
    /// 대화형식의 UI 스크립트
    /// - 프랍/스테이지 대화 연출로 확장하기 위한 전용 UI 연출
    /// </summary>
    public class UI_Dialogue_Script : Evmeno.Dialogue.UI_Dialogue_Script
    {
        // 말풍선 컨테이너
        [SerializeField] private RectTransform bubbleRtrf;

        // 말풍선 Idle 애니메이션
        [SerializeField] private AnimationClip idleClip;

        // 말풍선 꼬릿부분 GameObject
        [SerializeField] private GameObject tailObj;

        // 타이핑 글자 대사용 SFX 배열
        private static readonly SfxType[] sfxTypeArr = new SfxType[]
        {
            SfxType.dialogue_1,
            SfxType.dialogue_2,
            SfxType.dialogue_4,
            SfxType.dialogue_5
        };


        protected override float GetDescSequentialInterval => DataBase_Manager.Instance.GetDialogue.descInterval;



        /// <summary>
        /// 대화창 위치 지정
        /// </summary>
        public void SetPos_Func(Vector2 _pos, bool _isTail = true)
        {
            // World-space position of the container, not anchoredPosition.
            bubbleRtrf.position = _pos;
            tailObj.SetActive(_isTail);
        }


        /// <summary>
        /// 대화창 활성화
        /// </summary>
        public override void Activate_Func()
        {
            base.Activate_Func();

            // 초기 대사 잔여 방지
            descTmp.text = null;
        }


        /// <summary>
        /// 대화창 활성화 완료 후
        /// </summary>
        protected override void ActivateDone_Func()
        {
            base.ActivateDone_Func();

            // Idle 재생
            anim.Play_Func(idleClip);
        }


        /// <summary>
        /// 대사 출력중일 때.. 현재 글자 출력 이펙트를 위해서 코루틴으로된 부분
        /// </summary>
        /// <param name="_originDescLczStr"></param>
        /// <returns></returns>
        protected override IEnumerator SetDesc_Sequential_Cor(string _originDescLczStr)
        {
            isDescSkip = false;

            // 사운드(타이핑 효과음 랜덤 재생)
            SfxType _sfxType = sfxTypeArr.GetRandItem_Func();
            SoundSystem_Manager.Instance.PlaySfx_Func(_sfxType);

            // 대사 출력(글자 한개씩 출력하기 위한 규칙)
            float _interval = GetDescSequentialInterval;
            // The typing length comes from the Korean typing helper and can differ from
            // string.Length because composed syllables are typed in steps.
            int _strTypeLength = _originDescLczStr.GetTypingLength();

            for (int i = 0; i < _strTypeLength; i++)
            {
                // Skip is polled once per step, so a skip takes effect at the next interval at the
                // latest.
                if (!isDescSkip)
                {
                    descTmp.text = _originDescLczStr.Typing(i);
                }
                else
                {
                    descTmp.text = _originDescLczStr;
                    break;
                }

                // _interval 텀을 두고 반복
                yield return Coroutine_C.GetWaitForSeconds_Cor(_interval);
            }

            // 레이아웃 크기 조정
            descTmp.text = _originDescLczStr;
            descCorData.StopCoroutine_Func();

            // 대사 출력 완료 처리
            OnDescDone_Func();
        }
    }
}
