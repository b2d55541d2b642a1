// Stand-in for Spine-Unity's canvas skeleton: a Graphic (colour) with a Skeleton and an AnimationState built from
// skeletonDataAsset, moved on every frame by Time.deltaTime; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic, ISkeletonComponent, IAnimationStateComponent
    {
        public SkeletonDataAsset skeletonDataAsset;

        private Skeleton skeleton;
        private AnimationState state;

        private bool IsValid => skeleton != null;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        // Builds the skeleton and state; with _overwrite they are built again (a new data asset).
        public void Initialize(bool _overwrite)
        {
            if (IsValid && _overwrite == false)
                return;

            skeleton = skeletonDataAsset != null ? new Skeleton(skeletonDataAsset.GetSkeletonData()) : null;
            state = IsValid ? new AnimationState(skeleton.Data) : null;
        }

        private void Update()
        {
            if (IsValid)
                state.Update(Time.deltaTime);
        }
    }
}
