/*
 * Starts the injected character moving each time this object becomes enabled.
 */
using UnityEngine;
using Zenject;

namespace Games.Runner {
	public class RunnerCharacterStarter : MonoBehaviour {
		
		[Inject] protected IRunnerCharacterController _characterController;
		
		private void OnEnable() {
			_characterController.StartMove();
		}
	}
}
