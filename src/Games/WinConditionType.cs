/*
 * Kinds of level target; in WinCondition only Timer is passed while still below its limit.
 */
namespace Games
{
    public enum WinConditionType
    {
        CollectBolts,
        CollectItemInRoom,
        CompleteRoomRun,
        Timer
    }
}
