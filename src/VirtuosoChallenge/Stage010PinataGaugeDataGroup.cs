using Evmeno;
using Evmeno.Sound;
using Evmeno.FrameWork;
using Evmeno.SDK;
using DG.Tweening;
using Sirenix.OdinInspector;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Newtonsoft.Json.Linq;



namespace VirtuosoChallenge
{
    /// <summary>
    /// Stage 010 피냐타 게이지 연출 데이터
    /// - 게이지 연출 시간과 게이지 완료 시 피냐타 타격파워를 다룸
    /// </summary>
    public class Stage010PinataGaugeDataGroup : SerializedScriptableObject
    {
        public static Stage010PinataGaugeDataGroup Instance => DataBase_Manager.Instance.GetStage.GetStage010PinataGaugeData;

        // 게이지 구간 수
        [SerializeField] private int gaugeStepCount = 10;
        public int GaugeStepCount => gaugeStepCount;

        // 게이지 전체 연출 단계 수
        // - 0칸부터 gaugeStepCount까지 모든 단계를 순차 연출하기 위한 값
        // - GaugeStepCount는 꽉 찼을 때의 최대 칸 수이고, TotalVisualStepCount는 연출 반복 횟수입니다.
        public int TotalVisualStepCount => gaugeStepCount + 1;

        // 게이지 상승 시간
        [SerializeField] private float increaseDuration = 0.15f;
        public float IncreaseDuration => increaseDuration;

        // 꽉 찬 뒤 하락 연출까지 대기하는 시간
        [SerializeField] private float decreaseDelay = 0.3f;
        public float DecreaseDelay => decreaseDelay;

        // 게이지 하락 시간
        [SerializeField] private float decreaseDuration = 0.75f;
        public float DecreaseDuration => decreaseDuration;

        // 게이지 완료 시 피냐타 타격파워
        [SerializeField] private float pinataHitPower = 50f;
        public float PinataHitPower => pinataHitPower;

        public virtual void Init_Project_Func() { }
    }
}
