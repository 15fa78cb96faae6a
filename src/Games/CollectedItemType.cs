/*
 * Pickup kinds: CollectedItemController sends Bolt to the wallet and SparePart to the game
 * controller, and only hides RoomCollectItem.
 */
namespace Games
{
    public enum CollectedItemType
    {
        Bolt,
        RoomCollectItem,
        SparePart
    }
}
