/*
 * Button that reloads the active scene through LevelChanger, with the load screen shown.
 */
using Zenject;

public class LevelChangerReloadSceneButton : AbstractButton
{
    [Inject] private readonly LevelChanger _levelCanger;

    protected override void ButtonAction()
    {
        _levelCanger.StartLoadLevel(_levelCanger.CurrentLevel, true);
    }
}
