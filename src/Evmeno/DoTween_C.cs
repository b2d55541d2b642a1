/*
 * Plays a DOTween punch-scale effect on a transform and keeps one reusable tween per transform in
 * a static cache. The first call for a transform builds the tween, pauses it and stores it
 * together with the scale to return to. Later calls reset that scale and restart the cached tween,
 * so the first call's power, duration, scale and callback stay in force. Deactivate_Func kills
 * every cached tween and empties the cache. IsPlaying_Func is a null-tolerant state check for any
 * tween.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Evmeno.FrameWork;

namespace Evmeno {
    public static class DoTween_C {
        #region System
        private static Dictionary<Transform, TweenData> baseTwnDic;

        /// <summary>
        /// The cache is created on first access and lives in a static field, so it survives until
        /// Deactivate_Func clears it.
        /// </summary>
        private static Dictionary<Transform, TweenData> twnDic {
            get {
                if (baseTwnDic == null)
                    baseTwnDic = new Dictionary<Transform, TweenData>();

                return baseTwnDic;
            }
        }
        #endregion

        public class TweenData {
            public Tween twn = null;
            public Vector3 originScale = Vector3.zero;
        }

        /// <summary>
        /// 한 씬에서 트윈을 한번이라도 사용했으면 빼야한다.
        /// (별도의 씬으로 넘어가지면 괜찮다.)
        /// ( 트윈은 인스턴스도 참조를 하기 때문에, 제거 하지 않으면, 메모리 압박이 생긴다.)
        /// </summary>
        public static void Deactivate_Func() {
            foreach (var tweenData in twnDic.Values) {
                // Only paused tweens that are not auto-killed are ever stored, so each entry here
                // holds a tween.
                tweenData.twn.Kill();
            }

            twnDic.Clear();
        }

        public static void OnPunch_Func(GameObject _punchObj, float _punchPower = -1, float _duration = -1, float _originScale = 1f, Action _del = null) {
            OnPunch_Func(_punchObj.transform, _punchPower, _duration, _originScale, _del);
        }

        public static void OnPunch_Func(Component _punchComponent, float _punchPower = -1, float _duration = -1, float _originScale = 1f, Action _del = null) {
            OnPunch_Func(_punchComponent.transform, _punchPower, _duration, _originScale, _del);
        }

        public static void OnPunch_Func(Transform _punchTrf, float _punchPower = -1, float _duration = -1, float _originScale = 1f, Action _del = null, bool _isKill = false) {
            // -1 means "use the default", and the value is then read from the UI settings in
            // DataBase_Manager. The same applies to _duration below.
            if (_punchPower == -1)
                _punchPower = DataBase_Manager.Instance.GetUi_C.twn_Power;

            if (_duration == -1)
                _duration = DataBase_Manager.Instance.GetUi_C.twn_Duraion;

            // Rewinds any tween running on this transform, so a punch that is already in progress
            // does not stack with the new one.
            _punchTrf.DORewind();

            TweenData twnData;

            // On a cache hit this whole block is skipped, so the power, duration, _originScale and
            // _del of this call are ignored for a transform that already has a tween.
            if (!twnDic.TryGetValue(_punchTrf, out twnData)) {
                twnData = new TweenData();
                twnData.originScale = Vector3.one * _originScale;

                // Punch with a vibrato of 10 and an elasticity of 1. The OnComplete handler puts
                // the scale back at _originScale before it calls _del.
                Tween twn = _punchTrf.DOPunchScale(Vector3.one * _punchPower, _duration, 10, 1f).OnComplete
                (
                    delegate {
                        _punchTrf.localScale = Vector3.one * _originScale;

                        if (_del != null)
                            _del();
                        // 트윈이 끝날 때, 하고 싶은 행동. 
                    }
                ).SetAutoKill(_isKill);

                // With _isKill true the tween plays once, removes itself and is never cached.
                // Otherwise it is paused here and started by the Restart below.
                if (!_isKill) {
                    twn.Pause();
                    twnData.twn = twn;

                    Evmeno_Library.Add_Func(twnDic, _punchTrf, twnData);
                }
            }

            // When _isKill is true nothing is restarted, even if an earlier call cached a tween
            // for this transform.
            if (!_isKill) {
                // The scale is restored before Restart, so each punch starts from the original
                // scale rather than from a half-punched one.
                _punchTrf.localScale = twnData.originScale;

                twnData.twn.Restart();
            }
        }

        public static bool IsPlaying_Func(this Tween _twn) {
            return _twn != null && _twn.IsActive() && _twn.IsPlaying();
        }
    }
}
