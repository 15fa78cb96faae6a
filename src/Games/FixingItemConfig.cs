using System;
using UnityEngine;

namespace Games
{
    /// <summary>
    /// One repair item, earned by the block of GameSettings.LevelsCountToOneItem levels at its index
    /// in LevelsDictionary.FixingItemsConfigs: item 0 by levels 1-5, item 1 by levels 6-10, and so on.
    /// </summary>
    [Serializable]
    public class FixingItemConfig
    {
        [SerializeField] private string _itemName;
        [SerializeField] private string _itemIconName;
        [SerializeField] private string _itemIconNameBW;

        public string ItemName { get { return _itemName; } }
        public string ItemIconName { get { return _itemIconName; } }
        public string ItemIconNameBW { get { return _itemIconNameBW; } }

        /// <summary>
        /// Set when the item's block is finished and cleared once shown; kept in memory only.
        /// </summary>
        public bool JustFixed { get; set; }

        public bool Fixed { get { return Index < CurrentBlock; } }
        public bool Current { get { return Index == CurrentBlock; } }
        public bool Closed { get { return Index > CurrentBlock; } }

        private int Index { get { return LevelsDictionary.Load().FixingItemsConfigs.IndexOf(this); } }

        private static int CurrentBlock { get { return (GameSettings.CurrentLevel - 1) / GameSettings.LevelsCountToOneItem; } }
    }
}
