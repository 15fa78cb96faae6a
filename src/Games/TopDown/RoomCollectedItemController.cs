using UnityEngine;

namespace Games.TopDown
{
    /// <summary>
    /// A room collectible; the character's collision checker hides it and counts it.
    /// </summary>
    public class RoomCollectedItemController : MonoBehaviour
    {
        [SerializeField] private CollectedItemType _itemType = CollectedItemType.RoomCollectItem;

        public CollectedItemType ItemType { get { return _itemType; } }
    }
}
