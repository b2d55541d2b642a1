using System;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Evmeno.ExternalAsset.Spine_C
{
    /// <summary>
    /// Plays the animations of the Spine component T on track 0 and tells subscribers the name of each
    /// animation that completes. Each Spine event calls the method of its name with its string, as an
    /// animation event does, on this object and its children, and hands its string to the
    /// ISpineEventReceivers among them.
    /// </summary>
    public abstract class SpineController<T> : MonoBehaviour where T : Component, ISkeletonComponent, IAnimationStateComponent
    {
        [SerializeField] protected T spineClass;

        private string currentAniStr;
        private bool isLoopAni;
        private Action<string> aniCompleteDel;

        public abstract SpineClassType GetSpineClassType { get; }
        public bool IsLoopAni => isLoopAni;
        public T GetSpineClass => spineClass;
        public Renderer GetSpineRdr => spineClass.GetComponent<Renderer>();
        public Skeleton GetSkeleton => spineClass.Skeleton;

        /// <summary>
        /// Puts the data asset on the Spine component and rebuilds it.
        /// </summary>
        protected abstract void ActivateOverride_Func(SkeletonDataAsset _skeletonDataAsset);

        public void Init_Func()
        {
            if (spineClass == null)
                spineClass = GetComponent<T>();

            Deactivate_Func(true);
        }

        /// <summary>
        /// With a data asset the skeleton is rebuilt from it first.
        /// </summary>
        public void Activate_Func(SkeletonDataAsset _skeletonDataAsset = null)
        {
            if (_skeletonDataAsset != null)
                ActivateOverride_Func(_skeletonDataAsset);
        }

        /// <summary>
        /// Clears the track and every completion subscriber.
        /// </summary>
        public void Deactivate_Func(bool _isInit = false)
        {
            aniCompleteDel = null;
            currentAniStr = null;
            isLoopAni = false;

            if (_isInit == false)
                spineClass.AnimationState?.ClearTrack(0);
        }

        public void PlayAni_Func(SpineAniData _spineAniData, bool _isLoop = false, float _speed = 1f)
        {
            PlayAni_Func(_spineAniData.GetAniNameStr, _isLoop, _speed);
        }

        public void PlayAni_Func(string _aniStr, bool _isLoop = false, float _speed = 1f)
        {
            currentAniStr = _aniStr;
            isLoopAni = _isLoop;

            TrackEntry trackEntry = spineClass.AnimationState.SetAnimation(0, _aniStr, _isLoop);
            trackEntry.TimeScale = _speed;
            trackEntry.Complete += CallDel_Complete_Func;
            trackEntry.Event += CallDel_Event_Func;
        }

        public string GetCurrentAniStr_Func() => currentAniStr;

        public void Subscribe_AniComplete_Func(Action<string> _del)
        {
            aniCompleteDel += _del;
        }

        public void Unsubscribe_AniComplete_Func(Action<string> _del)
        {
            aniCompleteDel -= _del;
        }

        /// <summary>
        /// World gives the bone's position in the scene, Local its position in the skeleton.
        /// </summary>
        public Vector2 GetBonePos_Func(string _boneName, BonePosType _bonePosType)
        {
            Bone bone = GetSkeleton.FindBone(_boneName);
            Vector2 localPos = new Vector2(bone.WorldX, bone.WorldY);

            return _bonePosType == BonePosType.World ? (Vector2)spineClass.transform.TransformPoint(localPos) : localPos;
        }

        private void CallDel_Complete_Func(TrackEntry _trackEntry)
        {
            aniCompleteDel?.Invoke(_trackEntry.Animation.Name);
        }

        private void CallDel_Event_Func(TrackEntry _trackEntry, Spine.Event _event)
        {
            foreach (ISpineEventReceiver receiver in GetComponentsInChildren<ISpineEventReceiver>())
                receiver.OnSpineEvent_Func(_event.String);
            BroadcastMessage(_event.Data.Name, _event.String, SendMessageOptions.DontRequireReceiver);
        }

        public enum BonePosType
        {
            World,
            Local,
        }
    }
}
