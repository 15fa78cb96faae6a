/*
 * Pauses the runner through the shared RunnerPauseController when the button is pressed.
 */
using Zenject;

namespace Games.Runner
{
    public class RunnerPauseButton : AbstractButton
    {
        [Inject] RunnerPauseController _pauseController;

        protected override void ButtonAction()
        {
            _pauseController.Pause();
        }
    }
}
