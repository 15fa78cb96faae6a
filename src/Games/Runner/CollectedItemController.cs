using UnityEngine;
using Zenject;

namespace Games.Runner
{
    /// <summary>
    /// A runner pickup. The player takes it on touch: a bolt goes to the wallet and counts for the
    /// CollectBolts target, a spare part goes to the game controller. It then hides until its chunk
    /// is reused. A spare part the character comes near and leaves behind counts as missed.
    /// </summary>
    public class CollectedItemController : RunnerSpawnServiceSubitem
    {
        [Inject] private Wallet _wallet;
        [Inject] private RunnerBaseGameController _gameController;
        [Inject] private IRunnerCharacterController _character;

        [SerializeField] private CollectedItemType _type = CollectedItemType.Bolt;

        public CollectedItemType Type { get { return _type; } }

        private bool _passing;

        private void Update()
        {
            if (_type != CollectedItemType.SparePart)
            {
                return;
            }
            bool near = Vector3.Distance(transform.position, _character.Position) < 5f;
            if (_passing && !near)
            {
                _gameController.MissRunnerSparePart();
            }
            _passing = near;
        }

        private void OnDisable()
        {
            _passing = false;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag != "RunnerPlayer")
            {
                return;
            }

            if (_type == CollectedItemType.Bolt)
            {
                _wallet.AddBolts(1);
                _gameController.AddProgress(WinConditionType.CollectBolts);
            }
            else if (_type == CollectedItemType.SparePart)
            {
                _gameController.CollectRunnerSparePart();
            }
            gameObject.SetActive(false);
        }
    }
}
