/*
 * Drives a SkeletonAnimation through the shared SpineController base, swapping its skeleton data
 * and reading bone positions in world space.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using Evmeno.ExternalAsset.Spine_C;
using Sirenix.OdinInspector;

namespace Evmeno.ExternalAsset.Spine_C
{
    /// <summary>
    /// Spine을 전용으로 제어 하는 컨트롤러입니다.(Skeleton Animation 전용)
    /// (Skeleton Animation to control Spine(only)
    /// </summary>
    [RequireComponent(typeof(SkeletonAnimation))]
    public class SpineController_Ingame : SpineController<SkeletonAnimation>
    {
        public override SpineClassType GetSpineClassType => SpineClassType.SkeletonAnimation;

        protected override void ActivateOverride_Func(SkeletonDataAsset _skeletonDataAsset)
        {
            spineClass.skeletonDataAsset = _skeletonDataAsset;
            // Passing true forces a rebuild, so the newly assigned data asset takes effect.
            spineClass.Initialize(true);
        }

        /// <summary>
        /// World space suits a scene object, while the UI controller reads local space.
        /// </summary>
        public Vector2 GetBonePos_Func(string _boneName)
        {
            return GetBonePos_Func(_boneName, BonePosType.World);
        }
    }
}
