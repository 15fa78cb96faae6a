using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Games.TopDown
{
    /// <summary>
    /// The room character: walks on the floor the way the last swipe pointed, as seen through the
    /// camera, until the next swipe; stops on pause, win and death. Counts the time played.
    /// </summary>
    public class TopDownCharacterController : BaseCharacterController, ITopDownCharacterController
    {
        /// <summary>The visible body, turned to face the walking direction.</summary>
        [SerializeField] private Transform _model;
        /// <summary>Child of the character at its feet; the camera hangs behind it, so turning it orbits the camera.</summary>
        [SerializeField] private Transform _cameraPivot;
        [SerializeField] private float _speed = 3f;
        /// <summary>Shortest swipe that turns the walk, as a part of the screen width.</summary>
        [SerializeField] private float _swipeLength = 0.05f;
        [SerializeField] private float _cameraTurnTime = 0.5f;
        [SerializeField] private float _helloLookTime = 1f;

        private List<Transform> _trackingItems = new List<Transform>();
        private Vector3 _direction;
        private Vector3 _cameraAngle;
        private Vector3 _cameraPivotLocalPosition;
        private Vector2 _swipeStart;
        private bool _isSwiping;
        private bool _isPaused;
        private Coroutine _helloCamera;

        public override void Initialize()
        {
            _direction = Vector3.zero;
            _cameraAngle = _cameraPivot.rotation.eulerAngles;
            _cameraPivotLocalPosition = _cameraPivot.localPosition;
        }

        public void SetupCharacter(Transform pivot)
        {
            transform.position = pivot.position;
            _model.rotation = pivot.rotation;
        }

        public void SetTrackingCollectibleItems(List<Transform> items)
        {
            _trackingItems = items;
        }

        public override void SetupHelloCamera()
        {
            _helloCamera = StartCoroutine(ShowItems());
        }

        /// <summary>
        /// Moves the camera over each collectible in turn, then back to the character.
        /// </summary>
        private IEnumerator ShowItems()
        {
            foreach (Transform item in _trackingItems)
            {
                _cameraPivot.position = item.position;
                yield return new WaitForSeconds(_helloLookTime);
            }
            ReturnCamera();
        }

        private void ReturnCamera()
        {
            if (_helloCamera != null)
            {
                StopCoroutine(_helloCamera);
                _helloCamera = null;
            }
            _cameraPivot.localPosition = _cameraPivotLocalPosition;
        }

        public override void StartMove()
        {
            ReturnCamera();
            _controlEnabled = true;
        }

        public void SetCameraAngle(Vector3 angle)
        {
            _cameraAngle = angle;
            Quaternion from = _cameraPivot.rotation;
            Quaternion to = Quaternion.Euler(angle);
            float turned = 0f;
            DOTween.Kill(_cameraPivot);
            DOTween.To(() => turned, value =>
            {
                turned = value;
                _cameraPivot.rotation = Quaternion.Slerp(from, to, value);
            }, 1f, _cameraTurnTime).SetEase(Ease.InOutSine).SetTarget(_cameraPivot);
        }

        private void Update()
        {
            Tick();
        }

        public override void Tick()
        {
            if (!_controlEnabled || _isPaused)
            {
                return;
            }

            ReadSwipe();
            transform.position += _direction * (_speed * Time.deltaTime);
            // The time played under control is what a Timer target counts.
            _gameController.AddProgress(WinConditionType.Timer, Time.deltaTime);
        }

        /// <summary>
        /// A drag or swipe longer than _swipeLength turns the walk: up on the screen is the
        /// camera's forward on the floor, right is its right. A long drag keeps steering.
        /// </summary>
        private void ReadSwipe()
        {
            Vector2 position;
            bool began, ended;
            if (!TouchInput.Read(out position, out began, out ended))
            {
                _isSwiping = false;
                return;
            }

            if (began)
            {
                _isSwiping = true;
                _swipeStart = position;
            }

            if (!_isSwiping)
            {
                return;
            }

            Vector2 swipe = position - _swipeStart;
            if (swipe.magnitude >= Screen.width * _swipeLength && swipe.magnitude > 0f)
            {
                Vector3 onFloor = new Vector3(swipe.x, 0f, swipe.y).normalized;
                _direction = Quaternion.Euler(0f, _cameraPivot.rotation.eulerAngles.y, 0f) * onFloor;
                _model.rotation = Quaternion.LookRotation(_direction);
                _swipeStart = position;
            }

            if (ended)
            {
                _isSwiping = false;
            }
        }

        protected override void OnPause()
        {
            _isPaused = true;
        }

        protected override void OnUnpause()
        {
            _isPaused = false;
        }

        protected override void OnDie()
        {
            _direction = Vector3.zero;
        }

        protected override void OnWin()
        {
            _direction = Vector3.zero;
        }
    }
}
