/// <summary>
/// Records the current level as the one the customization return button goes back to.
/// </summary>
public class CharacterCustomizationButton : AbstractButton
{
    [Zenject.Inject]
    private readonly LevelChanger levelCanger;

    protected override void ButtonAction()
    {
        CharacterCustomizationReturnButton.LevelToReturn = levelCanger.CurrentLevel;
    }
}
