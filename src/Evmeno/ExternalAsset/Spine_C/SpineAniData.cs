/*
 * Names one Spine animation and turns it into a Spine.Animation on first use. Init_Func, or the
 * serialized component, supplies the skeleton. GetSpineAni_Func then gets the interface, looks the
 * animation up by name in the skeleton data and caches it. Init_Func or CallEdit_Reset_Func clears
 * that cache.
 */
using Spine;
using Spine.Unity;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Evmeno.ExternalAsset.Spine_C
{
    [Serializable]
    public class SpineAniData
    {
        [SerializeField] private Component skeletonAnimation;
        /// <summary>
        /// This field is not serialized, so after loading GetSkeletonComponent_Func rebuilds it
        /// from skeletonAnimation.
        /// </summary>
        [NonSerialized] private ISkeletonComponent iSkeletonComponent;
        [SerializeField, SpineAnimation(dataField = "skeletonAnimation", fallbackToTextField = true)] private string aniNameStr;

        // Animation
        private Spine.Animation spineAni;

        public string GetAniNameStr => aniNameStr;

        public void Init_Func(ISkeletonComponent _iSkeletonComponent)
        {
            iSkeletonComponent = _iSkeletonComponent;

            // Only a Component can go in the serialized field; any other implementation is kept in
            // iSkeletonComponent alone.
            if (_iSkeletonComponent is Component _component)
                skeletonAnimation = _component;

            spineAni = null;
        }

        public bool IsCompare_Func(string _aniNameStr)
        {
            return Evmeno_Library.IsCompare_Func(aniNameStr, _aniNameStr);
        }

        public Spine.Animation GetSpineAni_Func()
        {
            if (spineAni == null)
            {
                ISkeletonComponent _iSkeletonComponent = GetSkeletonComponent_Func();
                if (_iSkeletonComponent == null)
                    return null;

                // A name not found in the data leaves this null, so the lookup runs again on the
                // next call.
                spineAni = _iSkeletonComponent.Skeleton.Data.FindAnimation(aniNameStr);
            }
            return spineAni;
        }

        private ISkeletonComponent GetSkeletonComponent_Func()
        {
            if (iSkeletonComponent == null && skeletonAnimation != null)
                iSkeletonComponent = skeletonAnimation as ISkeletonComponent;

            return iSkeletonComponent;
        }

        public static implicit operator string(SpineAniData _data)
        {
            return _data.aniNameStr;
        }

        public void CallEdit_Reset_Func()
        {
            iSkeletonComponent = null;

            spineAni = null;
        }
    }
}
