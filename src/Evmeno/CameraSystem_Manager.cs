using System;
using DG.Tweening;
using Evmeno.FrameWork;
using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// Moves and zooms the main camera with DOTween; the camera is off from layer 0 until Activate_Func.
    /// </summary>
    public abstract class CameraSystem_Manager : Manager_C
    {
        public static CameraSystem_Manager Instance;

        [SerializeField] protected Camera mainCamera;

        private float defaultOrthographicSize;
        private Tween moveTwn;
        private Tween zoomTwn;

        public static Vector2 GetScreenSize_Func() => new Vector2(Screen.width, Screen.height);

        public override void Init_Func(int _layer)
        {
            if (_layer == 0)
            {
                Instance = this;

                defaultOrthographicSize = mainCamera.orthographicSize;
                mainCamera.enabled = false;
            }
        }

        public virtual void Activate_Func()
        {
            mainCamera.enabled = true;
        }

        public Vector2 GetCameraPos_Func() => mainCamera.transform.position;

        public Vector2 GetWorldPos_Func(Vector2 _screenPos) => mainCamera.ScreenToWorldPoint(_screenPos);

        /// <summary>
        /// Moves the camera (keeping its z) to _pos over _duration, then calls _del. A new move replaces a
        /// running one.
        /// </summary>
        public void OnMove_Func(Vector2 _pos, float _duration, Action _del = null, Space _space = Space.World, Ease moveEase = Ease.Linear)
        {
            moveTwn?.Kill();

            Transform cameraTrf = mainCamera.transform;
            if (_space == Space.World)
                moveTwn = cameraTrf.DOMove(new Vector3(_pos.x, _pos.y, cameraTrf.position.z), _duration);
            else
                moveTwn = cameraTrf.DOLocalMove(new Vector3(_pos.x, _pos.y, cameraTrf.localPosition.z), _duration);

            moveTwn.SetEase(moveEase).OnComplete(() => _del?.Invoke());
        }

        /// <summary>
        /// Tweens the orthographic size to _zoomValue, or by it when _isAdd.
        /// </summary>
        public void OnZoom_Func(float _zoomValue, float _duration, bool _isAdd, Ease _ease)
        {
            float targetSize = _isAdd ? mainCamera.orthographicSize + _zoomValue : _zoomValue;
            OnZoomTo_Func(targetSize, _duration, _ease);
        }

        /// <summary>
        /// Back to the orthographic size the camera had at start.
        /// </summary>
        public void OnZoomDefault_Func(float _duration, Ease _ease) => OnZoomTo_Func(defaultOrthographicSize, _duration, _ease);

        private void OnZoomTo_Func(float _targetSize, float _duration, Ease _ease)
        {
            zoomTwn?.Kill();
            zoomTwn = DOTween.To(() => mainCamera.orthographicSize, _size => mainCamera.orthographicSize = _size, _targetSize, _duration).SetEase(_ease);
        }
    }
}
