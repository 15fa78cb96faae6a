/// <summary>
/// Names each popup the game can show, such as pause, win, lose and scan.
/// </summary>
public enum PopupId
{
    Start,
    SaveMe,
    Scan,
    Win,
    Lose,
    NotEnouthMoney,
    Push,
    Vote,
    Pause,
    GameComplete
}
