using System.Collections;
using Evmeno.CatchInterface;
using Evmeno.FrameWork;
using UnityEngine;

namespace Evmeno.UI
{
    /// <summary>
    /// Base of every screen and widget. Activate shows the object and plays its Activate clip when the
    /// Animation has one, then reaches ActivateDone_Func; Deactivate plays the Deactivate clip likewise
    /// and reaches DeactivateDone_Func, which hides the object. Layer 0 of Init hides it without a clip.
    /// </summary>
    public class UI_Script : MonoBehaviour, GameSystem_Manager.IInitializer, ICatch_C
    {
        public const string ActivateStr = "Activate";
        public const string ActivateDoneStr = "ActivateDone";
        public const string DeactivateStr = "Deactivate";

        [SerializeField] protected Animation anim;

        private bool isActivate;
        private bool isActivating;
        private bool isDeactivating;
        private Coroutine aniCor;

        public bool IsActivate => isActivate;
        public bool IsActivating => isActivating;
        public bool IsDeactivating => isDeactivating;

        public GameObject GetObj => gameObject;
        public string GetCatchName => gameObject.name;

        public virtual void Init_Func(int _layer)
        {
            if (_layer == 0)
            {
                DeactivateDone_Func(true);
            }
        }

        public virtual void Activate_Func()
        {
            isActivating = true;
            isDeactivating = false;
            gameObject.SetActive(true);

            OnAni_Func(ActivateStr, ActivateDone_Func);
        }

        protected virtual void ActivateDone_Func()
        {
            isActivating = false;
            isActivate = true;

            CallAni_Override_Func(ActivateDoneStr);
        }

        public virtual void Deactivate_Func()
        {
            if (isActivate == false && isActivating == false) return;

            isDeactivating = true;
            isActivating = false;

            Deactivating_Func();

            OnAni_Func(DeactivateStr, () => DeactivateDone_Func());
        }

        /// <summary>
        /// Runs as deactivation starts, before the Deactivate clip.
        /// </summary>
        protected virtual void Deactivating_Func() { }

        public virtual void DeactivateDone_Func(bool _isInit = false)
        {
            isActivate = false;
            isActivating = false;
            isDeactivating = false;

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Plays the clip of that name at once, stopping whatever the Animation plays; nothing when it
        /// has no such clip.
        /// </summary>
        public void CallAni_Override_Func(string _aniStr)
        {
            if (anim != null && anim.GetClip(_aniStr) != null)
            {
                anim.Stop();
                anim.Play(_aniStr);
            }
        }

        // Plays the clip and calls _doneDel when it has finished, or at once when there is no clip to
        // play or the object is hidden. Either way a wait still running for the other clip is dropped.
        private void OnAni_Func(string _aniStr, System.Action _doneDel)
        {
            if (aniCor != null) StopCoroutine(aniCor);

            if (anim == null || anim.GetClip(_aniStr) == null || gameObject.activeInHierarchy == false)
            {
                _doneDel();
                return;
            }

            anim.Stop();
            anim.Play(_aniStr);
            aniCor = StartCoroutine(OnAniDone_Cor(_aniStr, _doneDel));
        }

        private IEnumerator OnAniDone_Cor(string _aniStr, System.Action _doneDel)
        {
            while (anim.IsPlaying(_aniStr))
                yield return null;

            aniCor = null;
            _doneDel();
        }
    }
}
