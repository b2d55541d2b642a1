// Stand-in for Spine-Unity's world-space skeleton animation: a SkeletonRenderer with an AnimationState,
// moved on every frame by Time.deltaTime.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonRenderer, IAnimationStateComponent
    {
        private AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        public override void Initialize(bool _overwrite)
        {
            if (valid && _overwrite == false)
                return;

            base.Initialize(_overwrite);
            state = valid ? new AnimationState(skeleton.Data) : null;
        }

        private void Update()
        {
            if (valid)
                state.Update(Time.deltaTime);
        }
    }
}
