using Evmeno.ExternalAsset.Spine_C;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Evmeno.ExternalAsset.Spine_C
{
    /// <summary>
    /// Spine을 전용으로 제어 하는 컨트롤러입니다.(Skeleton Graphic 전용)
    /// (Skeleton Graphic to control Spine(only)
    /// </summary>
    [RequireComponent(typeof(SkeletonGraphic))]
    public class SpineController_UI : SpineController<SkeletonGraphic>
    {
        /// <summary>
        /// UI에서 사용되는 데이터
        /// (Data used in UI)
        /// </summary>
        [SerializeField] public SkeletonRenderer skeletonRenderer;

        public override SpineClassType GetSpineClassType => SpineClassType.SkeletonGraphic;

        protected override void ActivateOverride_Func(SkeletonDataAsset _skeletonDataAsset)
        {
            spineClass.skeletonDataAsset = _skeletonDataAsset;
            // Passing true forces a rebuild, so the new data asset replaces the old skeleton.
            spineClass.Initialize(true);
        }

        public Vector2 GetBonePos_Func(string _boneName)
        {
            // UI skeletons report bone positions as local, not world.
            return GetBonePos_Func(_boneName, BonePosType.Local);
        }

        public void SetColor_Func(Color _color)
        {
            // Tints the whole graphic.
            spineClass.color = _color;
        }
    }
}
