using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Games
{
    /// <summary>
    /// Asset with every level and repair item, loaded from Resources once and then cached in a static
    /// field.
    /// </summary>
    public class LevelsDictionary : ScriptableObject
    {
        private static LevelsDictionary _levelsDictionary;

        [SerializeField] private List<Level> _levels;
        [SerializeField] private List<FixingItemConfig> _fixingItemsConfigs;

        public static LevelsDictionary Load()
        {
            if (_levelsDictionary == null)
            {
                _levelsDictionary = Resources.Load<LevelsDictionary>("Levels/LevelsDictionary");
            }
            return _levelsDictionary;
        }

        /// <summary>
        /// The game is complete once the current level is past the last level in the asset.
        /// </summary>
        public static bool GameComplete
        {
            get { return GameSettings.CurrentLevel > Load()._levels.Max(level => level.LevelNumber); }
        }

        public List<Level> Levels { get { return _levels; } }

        public List<FixingItemConfig> FixingItemsConfigs { get { return _fixingItemsConfigs; } }
    }
}
