/*
 * Chooses where the customization return button leads. Once the game is complete it goes to
 * character choice. If the stored level is one of the three runner rooms, it loads the scene for
 * the current level number; otherwise it loads the stored level.
 */
using Games;
using Zenject;
using UnityEngine.SceneManagement;

public class CharacterCustomizationReturnButton : LevelChangerButton
{
	[Inject]
	private readonly LevelChanger _levelCanger;

	public static LevelId LevelToReturn;

	protected override void LoadLevel()
	{
        if (LevelsDictionary.GameComplete)
            _levelCanger.StartLoadLevel(LevelId.ChooseCharacter);
		else if (LevelToReturn == LevelId.Room_Runner || LevelToReturn == LevelId.RoomDark || LevelToReturn == LevelId.EllipsoidRunner)
			_levelCanger.StartLoadLevel(LevelsDictionary.Load().Levels.Find(obj => obj.LevelNumber == GameSettings.CurrentLevel).LevelScene);
		else
			_levelCanger.StartLoadLevel(LevelToReturn);
	}
}
