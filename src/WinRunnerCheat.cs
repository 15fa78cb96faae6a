/*
 * Test button that marks each win condition of the injected runner game controller as met by
 * adding the condition's pass count as progress.
 */
using Games.Runner;
using Zenject;

public class WinRunnerCheat : AbstractButton
{
    [Inject] private RunnerBaseGameController _gameController;

    private int _tapCount;

    protected override void ButtonAction()
    {
        _gameController.LevelWinConditions.ForEach(obj =>
        {
            _gameController.AddProgress(obj.ConditionType, obj.PassSolutionCount);
        });
    }
}
