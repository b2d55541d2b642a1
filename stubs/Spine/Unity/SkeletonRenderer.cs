// Stand-in for Spine-Unity's skeleton renderer: builds its Skeleton from skeletonDataAsset; nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour, ISkeletonComponent
    {
        public SkeletonDataAsset skeletonDataAsset;

        protected Skeleton skeleton;
        protected bool valid;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        // Builds the skeleton; with _overwrite a skeleton already built is built again (a new data asset).
        public virtual void Initialize(bool _overwrite)
        {
            if (valid && _overwrite == false)
                return;

            valid = skeletonDataAsset != null;
            skeleton = valid ? new Skeleton(skeletonDataAsset.GetSkeletonData()) : null;
        }
    }
}
