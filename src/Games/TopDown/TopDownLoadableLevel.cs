using System.Collections.Generic;
using UnityEngine;

namespace Games.TopDown
{
    /// <summary>
    /// Root of a top-down room prefab: where the character starts and the collectibles inside it.
    /// </summary>
    public class TopDownLoadableLevel : MonoBehaviour
    {
        [SerializeField] private Transform _playerSetupPivot;

        public Transform PlayerSetupPivot { get { return _playerSetupPivot; } }

        public List<RoomCollectedItemController> CollectibleItems
        {
            get { return new List<RoomCollectedItemController>(GetComponentsInChildren<RoomCollectedItemController>()); }
        }
    }
}
