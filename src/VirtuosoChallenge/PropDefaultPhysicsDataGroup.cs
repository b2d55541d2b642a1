/*
 * Holds inspector-tuned prop physics defaults in three groups (gravity, damping and drag-release
 * velocity), each with an on/off toggle and numeric values exposed through read-only getters. The
 * shared instance is not kept here; it is reached through PropDefineDataGroup, whose getter loads
 * this asset from Resources on first access when its own field is unassigned. Init_Project_Func is
 * an empty virtual hook that PropDefineDataGroup.Init_Project_Func forwards to.
 */
using Evmeno;
using Evmeno.FrameWork;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using VirtuosoChallenge;

namespace VirtuosoChallenge
{
    // 프랍 기본 물리 데이터
    public class PropDefaultPhysicsDataGroup : SerializedScriptableObject
    {
        private const string GravityFoldout = "프랍 기본 중력";
        private const string DampingFoldout = "프랍 기본 저항";
        private const string ReleaseFoldout = "드래그 해제 속도";

        /// <summary>
        /// Nothing is cached, so every read walks PropDefineDataGroup.Instance and
        /// DataBase_Manager.Instance. A null link anywhere along that chain throws.
        /// </summary>
        public static PropDefaultPhysicsDataGroup Instance => PropDefineDataGroup.Instance.GetDefaultPhysicsData;

        [FoldoutGroup("프랍 기본 중력")]
        [SerializeField] private bool isApplyPropGravityMinimum = true;
        public bool IsApplyPropGravityMinimum => isApplyPropGravityMinimum;

        /// <summary>
        /// EnableIf makes Odin grey out the value in the inspector while its toggle is off. The
        /// stored value is kept and its getter still returns it. The toggle is a separate property,
        /// so any code that reads it must check it itself.
        /// </summary>
        [FoldoutGroup("프랍 기본 중력"), EnableIf(nameof(IsApplyPropGravityMinimum))]
        [SerializeField] private float minGravityScale = 1f;
        public float GetMinGravityScale => minGravityScale;

        [FoldoutGroup("프랍 기본 저항")]
        [SerializeField] private bool isApplyPropDampingMinimum = true;
        public bool IsApplyPropDampingMinimum => isApplyPropDampingMinimum;

        [FoldoutGroup("프랍 기본 저항"), EnableIf(nameof(IsApplyPropDampingMinimum))]
        [SerializeField] private float minLinearDamping = 0.3f;
        public float GetMinLinearDamping => minLinearDamping;

        [FoldoutGroup("프랍 기본 저항"), EnableIf(nameof(IsApplyPropDampingMinimum))]
        [SerializeField] private float minAngularDamping = 0.05f;
        public float GetMinAngularDamping => minAngularDamping;

        [FoldoutGroup("드래그 해제 속도")]
        [SerializeField] private bool isApplyDragReleaseVelocityLimit = true;
        public bool IsApplyDragReleaseVelocityLimit => isApplyDragReleaseVelocityLimit;

        [FoldoutGroup("드래그 해제 속도"), EnableIf(nameof(IsApplyDragReleaseVelocityLimit))]
        [SerializeField] private float dragReleaseVelocityScale = 0.35f;
        public float GetDragReleaseVelocityScale => dragReleaseVelocityScale;

        [FoldoutGroup("드래그 해제 속도"), EnableIf(nameof(IsApplyDragReleaseVelocityLimit))]
        [SerializeField] private float dragReleaseMaxSpeed = 6f;
        public float GetDragReleaseMaxSpeed => dragReleaseMaxSpeed;

        [FoldoutGroup("드래그 해제 속도"), EnableIf(nameof(IsApplyDragReleaseVelocityLimit))]
        [SerializeField] private float dragReleaseAngularVelocityScale = 0.5f;
        public float GetDragReleaseAngularVelocityScale => dragReleaseAngularVelocityScale;

        [FoldoutGroup("드래그 해제 속도"), EnableIf(nameof(IsApplyDragReleaseVelocityLimit))]
        [SerializeField] private float dragReleaseMaxAngularSpeed = 360f;
        public float GetDragReleaseMaxAngularSpeed => dragReleaseMaxAngularSpeed;



        public virtual void Init_Project_Func() { }
    }
}
