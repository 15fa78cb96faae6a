/// <summary>
/// The game scenes in build order; each member name is the scene name LevelChanger loads.
/// </summary>
public enum LevelId
{
    Logo,
    Room_CutScenes,
    ChooseCharacter,
    CharacterCustomization,
    EllipsoidRunner,
    Room_Runner,
    RoomDark,
    Room_TopDown
}
