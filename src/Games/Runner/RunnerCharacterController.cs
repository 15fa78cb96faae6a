using UnityEngine;
using Zenject;

namespace Games.Runner
{
    /// <summary>
    /// The runner hero: runs along the current chunk's road spline and on to the next spawned
    /// chunk (or along the one room-run chunk), in one of three lanes. A horizontal swipe changes
    /// lane, an upward one jumps; touching a collider tagged Obstacle loses the run.
    /// </summary>
    public class RunnerCharacterController : BaseCharacterController, IRunnerCharacterController
    {
        private const string OBSTACLE_TAG = "Obstacle";

        [InjectOptional(Id = "RoadSpawnService")] private RunnerSpawnService _roadSpawnService;

        /// <summary>Not a child of the character: kept on the road under it, lane centre and ground, so a camera hung below it follows the run.</summary>
        [SerializeField] private Transform _cameraRig;
        [SerializeField] private float _speed = 8f;
        [SerializeField] private float _lineWight = 1.5f;
        /// <summary>Sideways speed while changing lane.</summary>
        [SerializeField] private float _lineChangeSpeed = 10f;
        [SerializeField] private float _jumpHeight = 1.5f;
        /// <summary>Seconds in the air for one jump.</summary>
        [SerializeField] private float _jumpTime = 0.7f;
        /// <summary>Shortest swipe, as a part of the screen width.</summary>
        [SerializeField] private float _swipeLength = 0.05f;
        [SerializeField] private float _finishDistance = 10f;

        private RunnerChunk _roomChunk;
        private RunnerChunk _chunk;
        private float _distance;
        private int _currentLine;
        private float _lineOffset;
        private bool _isGrounded = true;
        private float _airTime;
        private float _height;
        private bool _isPaused;
        private bool _isSwiping;
        private Vector2 _swipeStart;

        public float FinishDistance { get { return _finishDistance; } }

        public bool IsGrounded { get { return _isGrounded; } }

        public Vector3 Position { get { return transform.position; } }

        public int CurrentLine { get { return _currentLine; } }

        public float LineWight { get { return _lineWight; } }

        public float DistanceTraveledNormalizedParam
        {
            get { return _chunk == null ? 0f : Mathf.Clamp01(Spline.ConvertDistanceToNormalizedParameter(_distance)); }
        }

        private Spline Spline { get { return _chunk.Road.RoadSpline; } }

        /// <summary>
        /// Room-run mode: the character runs this one chunk's spline and stops at its end.
        /// </summary>
        public void SetRoomRunSpline(RunnerChunk chunk)
        {
            _roomChunk = chunk;
        }

        public override void Initialize()
        {
            _distance = 0f;
            _currentLine = 0;
            _lineOffset = 0f;
            _height = 0f;
            _isGrounded = true;
            _isPaused = false;
            _isSwiping = false;
        }

        /// <summary>
        /// Puts the character on the middle lane, distance units from the start of the first road
        /// chunk. The room run's CompleteRoomRun target leaves out these units.
        /// </summary>
        public void SetupCharacterAt(int distance)
        {
            _chunk = _roomChunk != null ? _roomChunk : (RunnerChunk)_roadSpawnService.SpawnedItems[0];
            _distance = Mathf.Min(distance, Spline.Length);
            Place();
        }

        public override void SetupHelloCamera()
        {
            Place();
        }

        public override void StartMove()
        {
            if (_isDied || _isWin)
            {
                return;
            }
            _controlEnabled = true;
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
            Move(Time.deltaTime);
        }

        private void Move(float deltaTime)
        {
            float moved = Run(_speed * deltaTime);
            if (_roomChunk != null && moved > 0f)
            {
                _gameController.AddProgress(WinConditionType.CompleteRoomRun, moved);
            }

            float sideStep = _lineChangeSpeed * deltaTime;
            _lineOffset += Mathf.Clamp(_currentLine * _lineWight - _lineOffset, -sideStep, sideStep);

            if (!_isGrounded)
            {
                _airTime += deltaTime;
                float part = _airTime / _jumpTime;
                _isGrounded = part >= 1f;
                _height = _isGrounded ? 0f : 4f * _jumpHeight * part * (1f - part);
            }

            Place();
        }

        /// <summary>
        /// Goes the way along the road, passing from a chunk's spline end to the start of the
        /// chunk spawned after it; with no chunk after it (or in a room run) it stops at the end.
        /// Returns the distance covered.
        /// </summary>
        private float Run(float way)
        {
            float moved = 0f;
            while (true)
            {
                float left = Spline.Length - _distance;
                if (way <= left)
                {
                    _distance += way;
                    return moved + way;
                }

                moved += left;
                way -= left;
                _distance = Spline.Length;
                RunnerChunk next = NextChunk();
                if (next == null)
                {
                    return moved;
                }
                _chunk = next;
                _distance = 0f;
            }
        }

        private RunnerChunk NextChunk()
        {
            if (_roomChunk != null)
            {
                return null;
            }
            int index = _roadSpawnService.SpawnedItems.IndexOf(_chunk) + 1;
            return index < _roadSpawnService.SpawnedItems.Count ? (RunnerChunk)_roadSpawnService.SpawnedItems[index] : null;
        }

        private void Place()
        {
            float param = Spline.ConvertDistanceToNormalizedParameter(_distance);
            Vector3 road = Spline.GetPositionOnSpline(param);
            Quaternion rotation = Spline.GetOrientationOnSpline(param);
            transform.rotation = rotation;
            transform.position = road + rotation * new Vector3(_lineOffset, _height, 0f);

            if (_cameraRig != null)
            {
                _cameraRig.position = road;
                _cameraRig.rotation = rotation;
            }
        }

        /// <summary>
        /// Touch (or mouse) from press to release: a swipe longer than _swipeLength that is more
        /// sideways than upright changes lane that way; an upward one jumps.
        /// </summary>
        private void ReadSwipe()
        {
            Vector2 position;
            bool began, ended;
            TouchInput.Read(out position, out began, out ended);

            if (began)
            {
                _isSwiping = true;
                _swipeStart = position;
            }

            if (!ended || !_isSwiping)
            {
                return;
            }

            _isSwiping = false;
            Vector2 swipe = position - _swipeStart;
            if (swipe.magnitude < Screen.width * _swipeLength)
            {
                return;
            }

            if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
            {
                _currentLine = Mathf.Clamp(_currentLine + (swipe.x > 0f ? 1 : -1), -1, 1);
            }
            else if (swipe.y > 0f && _isGrounded)
            {
                _isGrounded = false;
                _airTime = 0f;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (_controlEnabled && other.tag == OBSTACLE_TAG)
            {
                _gameController.Lose();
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
    }
}
