/*
 * Stores inspector-tuned parameters for prop auto stand-up, cursor grip correction and dragging,
 * each as a serialized field with a default and a read-only getter. Instance is resolved on every
 * access from DataBase_Manager.Instance.GetDefine.GetPropData rather than cached. The asset also
 * owns the PropDefaultPhysicsDataGroup reference: GetDefaultPhysicsData loads it on first use when
 * the field is empty, and PropDefaultPhysicsDataGroup.Instance reaches that data only through this
 * getter. Init_Project_Func forwards project initialisation through the same lazy getter, so the
 * load can happen there.
 */
using System;
using Evmeno;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;



namespace VirtuosoChallenge
{
    /// <summary>
    /// 프랍 전용 설정 DataGroup
    /// - 자동 세우기 강도 조정
    /// - 커서 위치 보정 여부 및 강도 조정
    /// - 드래그 강도 조정
    /// </summary>
    public class PropDefineDataGroup : SerializedScriptableObject
    {
        /// <summary>
        /// The slash in the cursor path makes Odin nest that foldout inside "프랍 세우기". The
        /// attributes below spell these same strings out directly, so a group name must be typed
        /// identically everywhere it is used, or the inspector splits it into separate foldouts.
        /// </summary>
        private const string StandUpFoldout = "프랍 세우기";
        private const string CursorFoldout = "프랍 세우기/커서 위치 보정";
        private const string DragFoldout = "프랍 드래그";

        /// <summary>
        /// This throws if the database manager or its define data has not been set yet, so it must
        /// not be read before those exist.
        /// </summary>
        public static PropDefineDataGroup Instance => DataBase_Manager.Instance.GetDefine.GetPropData;

        // 기본 프랍 물리 데이터
        [SerializeField] private PropDefaultPhysicsDataGroup defaultPhysicsData;

        // ---------- 자동 세우기 ----------
        [FoldoutGroup("프랍 세우기")]
        [SerializeField] private Prop_Script.AutoStandUpMode autoStandUpMode = Prop_Script.AutoStandUpMode.MouseDownAndDragging;
        public Prop_Script.AutoStandUpMode GetAutoStandUpMode => autoStandUpMode;

        [FoldoutGroup("프랍 세우기")]
        [SerializeField] private ActionModule_RigidStandUp_Script.AlignAxis autoStandUpAlignAxis = ActionModule_RigidStandUp_Script.AlignAxis.Up;
        public ActionModule_RigidStandUp_Script.AlignAxis GetAutoStandUpAlignAxis => autoStandUpAlignAxis;

        [FoldoutGroup("프랍 세우기")]
        [SerializeField, Tooltip("프랍을 잡은 직후 자동 세우기 보정을 유지하는 시간입니다.")]
        private float autoStandUpDuration = 2f;
        public float GetAutoStandUpDuration => autoStandUpDuration;

        [FoldoutGroup("프랍 세우기")]
        [SerializeField, Tooltip("값이 클수록 기울어짐에 더 강하게 반응합니다. 너무 크면 튈 수 있습니다.")]
        private float autoStandUpKp = 2f;
        public float GetAutoStandUpKp => autoStandUpKp;

        [FoldoutGroup("프랍 세우기")]
        [SerializeField, Tooltip("값이 클수록 움직임을 더 강하게 줄입니다. 너무 크면 반응이 둔해질 수 있습니다.")]
        private float autoStandUpKd = 0.04f;
        public float GetAutoStandUpKd => autoStandUpKd;

        [FoldoutGroup("프랍 세우기")]
        [SerializeField, Tooltip("한 번에 사용할 수 있는 힘의 최대값입니다. 너무 낮으면 느리고, 너무 높으면 튈 수 있습니다.")]
        private float autoStandUpMaxTorque = 120f;
        public float GetAutoStandUpMaxTorque => autoStandUpMaxTorque;

        [FoldoutGroup("프랍 세우기")]
        [SerializeField, Tooltip("보정 중 허용할 최대 속도입니다. 0이면 제한하지 않습니다.")]
        private float autoStandUpMaxAngularSpeedDeg = 240f;
        public float GetAutoStandUpMaxAngularSpeedDeg => autoStandUpMaxAngularSpeedDeg;

        [FoldoutGroup("프랍 세우기/커서 위치 보정")]
        [SerializeField] private bool autoStandUpAttachGripToCursor = true;
        public bool IsAutoStandUpAttachGripToCursor => autoStandUpAttachGripToCursor;

        /// <summary>
        /// Range only limits the inspector slider to 0–1. The getter returns the stored value
        /// without clamping, so a value written by any other means is passed on unchanged.
        /// </summary>
        [FoldoutGroup("프랍 세우기/커서 위치 보정")]
        [Range(0f, 1f)]
        [SerializeField] private float autoStandUpGrabAttachLerp = 1f;
        public float GetAutoStandUpGrabAttachLerp => autoStandUpGrabAttachLerp;

        [FoldoutGroup("프랍 세우기/커서 위치 보정")]
        [SerializeField] private float autoStandUpGrabMaxPower = 200f;
        public float GetAutoStandUpGrabMaxPower => autoStandUpGrabMaxPower;

        [FoldoutGroup("프랍 세우기/커서 위치 보정")]
        [SerializeField] private float autoStandUpGrabMultiplePower = 15f;
        public float GetAutoStandUpGrabMultiplePower => autoStandUpGrabMultiplePower;

        [FoldoutGroup("프랍 세우기")]
        [SerializeField] private float autoStandUpThresholdDeg = 7.5f;
        public float GetAutoStandUpThresholdDeg => autoStandUpThresholdDeg;

        [FoldoutGroup("프랍 세우기")]
        [SerializeField] private float autoStandUpStopAngularVelDeg = 15f;
        public float GetAutoStandUpStopAngularVelDeg => autoStandUpStopAngularVelDeg;

        [FoldoutGroup("프랍 세우기")]
        [SerializeField, Tooltip("드래그 중 물체에 닿아 자동 세우기를 멈춘 뒤, 접촉이 끝나고 다시 세우기를 시작하기까지 기다리는 시간입니다.")]
        private float autoStandUpContactResumeDelay = 0.15f;
        public float GetAutoStandUpContactResumeDelay => autoStandUpContactResumeDelay;

        [FoldoutGroup("프랍 세우기")]
        [SerializeField, Tooltip("드래그 중 접촉으로 생긴 비정상 회전 폭주만 제한합니다. 0이면 제한하지 않습니다.")]
        private float dragContactMaxAngularSpeedDeg = 180f;
        public float GetDragContactMaxAngularSpeedDeg => dragContactMaxAngularSpeedDeg;

        // ---------- 드래그 커서 위치 보정 ----------
        [FoldoutGroup("프랍 드래그")]
        [SerializeField, Tooltip("켜면 드래그 시작 시 클릭한 지점과 프랍 피벗 사이의 간격을 유지합니다. 끄면 프랍 피벗이 커서 쪽으로 붙어 더 직접적으로 따라옵니다.")]
        private bool dragUseMouseOffset = true;
        public bool IsDragUseMouseOffset => dragUseMouseOffset;

        [FoldoutGroup("프랍 드래그")]
        [SerializeField, Tooltip("켜면 드래그를 시작하는 순간 프랍 기준 피벗을 커서 위치에 맞춰 보정합니다. 잡는 순간의 이질감을 줄이기 위한 옵션입니다.")]
        private bool dragAlignPivotToCursorOnBegin = true;
        public bool IsDragAlignPivotToCursorOnBegin => dragAlignPivotToCursorOnBegin;

        /// <summary>
        /// This has the same inspector-only 0–1 limit as the grab attach lerp, with a default of
        /// 0.30 here versus 1 there.
        /// </summary>
        [FoldoutGroup("프랍 드래그")]
        [Range(0f, 1f)]
        [SerializeField] private float dragPivotAttachLerp = 0.30f;
        public float GetDragPivotAttachLerp => dragPivotAttachLerp;

        // ---------- 드래그 강도 ----------

        // 드래그시 최대 파워지정
        [FoldoutGroup("프랍 드래그")]
        [SerializeField] private float dragMaxPower = 15f;
        /// <summary>
        /// These drag power values are separate fields from the grab values in the cursor foldout
        /// (200 max, 15 multiplier), so the drag and stand-up grip settings are tuned
        /// independently.
        /// </summary>
        public float GetDragMaxPower => dragMaxPower;

        // 드래그시 파워 승수
        [FoldoutGroup("프랍 드래그")]
        [SerializeField] private float dragMultiplePower = 15f;
        public float GetDragMultiplePower => dragMultiplePower;

        [FoldoutGroup("프랍 드래그")]
        [SerializeField, Tooltip("드래그 물리 보정 중 누적된 비정상 회전 폭주만 제한합니다. 0이면 제한하지 않습니다.")]
        private float dragActiveMaxAngularSpeedDeg = 240f;
        public float GetDragActiveMaxAngularSpeedDeg => dragActiveMaxAngularSpeedDeg;

        [FoldoutGroup("프랍 드래그")]
        [SerializeField, Tooltip("손을 놓는 순간 남길 수 있는 회전 속도의 안전 상한입니다. 0이면 제한하지 않습니다.")]
        private float dragReleaseSafetyMaxAngularSpeedDeg = 120f;
        /// <summary>
        /// A second release angular cap lives in PropDefaultPhysicsDataGroup
        /// (dragReleaseMaxAngularSpeed, default 360). The two are independent fields, so changing
        /// one leaves the other as it was.
        /// </summary>
        public float GetDragReleaseSafetyMaxAngularSpeedDeg => dragReleaseSafetyMaxAngularSpeedDeg;

        [FoldoutGroup("프랍 드래그")]
        [SerializeField, Tooltip("켜면 드래그 속도를 적용하기 전에 Collider2D.Cast로 앞쪽 충돌을 검사해 관통 직전에서 속도를 줄입니다.")]
        private bool dragCollisionClamp = true;
        public bool IsDragCollisionClamp => dragCollisionClamp;

        [FoldoutGroup("프랍 드래그")]
        [SerializeField, Tooltip("충돌 지점보다 이 값만큼 앞에서 멈추도록 속도를 줄입니다.")]
        private float dragCollisionClampSkin = 0.02f;
        public float GetDragCollisionClampSkin => dragCollisionClampSkin;

        /// <summary>
        /// When the serialized reference is empty, this loads the asset named
        /// PropDefaultPhysicsDataGroup through AssetLoad_C in Resources mode and stores it in the
        /// field, so later reads reuse it. If the load yields null, the field stays null and the
        /// next read tries again.
        /// </summary>
        public PropDefaultPhysicsDataGroup GetDefaultPhysicsData
        {
            get
            {
                if (defaultPhysicsData == null)
                {
                    defaultPhysicsData = AssetLoad_C.Load_Func<PropDefaultPhysicsDataGroup>("PropDefaultPhysicsDataGroup", AssetLoad_C.LoadType.Resources);
                }

                return defaultPhysicsData;
            }
        }



        public virtual void Init_Project_Func()
        {
            // The null-conditional skips the call when no physics asset is assigned or loaded, so
            // project init continues without it.
            GetDefaultPhysicsData?.Init_Project_Func();
        }
    }
}
