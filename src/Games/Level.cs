/*
 * Holds one level's serialized settings behind read-only getters, grouped as identity and targets,
 * runner difficulty and chunk prefabs, room prefabs, then scan and cut-scene options. Each getter
 * returns its field as stored, except WinConditions, which builds new copies on every read, so two
 * reads give unrelated lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Games
{
    /// <summary>
    /// One level's setup as set in the LevelsDictionary asset.
    /// </summary>
    [Serializable]
    public class Level
    {
        /// <summary>
        /// LevelsDictionary.GameComplete uses the highest of these numbers: with levels 1 to 20,
        /// CurrentLevel 21 means the game is complete.
        /// </summary>
        [SerializeField] private int _levelNumber;
        [SerializeField] private LevelId _levelScene;
        [SerializeField] private List<WinCondition> _winConditions;
        [SerializeField] private string _theme;

        [SerializeField] private int _startDifficulty;
        [SerializeField] private int _maxDifficulty;
        [SerializeField] private float _difficultyChangeTime;
        [SerializeField] private List<GameObject> _itemRunnerUsedRoadChunks;
        [SerializeField] private List<GameObject> _usedEnviromentChunks;

        [SerializeField] private GameObject _roomRunnerRoadChunk;
        [SerializeField] private GameObject _roomTopDownLevel;

        [SerializeField] private bool _showScanScreen;
        /// <summary>
        /// The Has flags are read separately from their assets, and the getters never check one
        /// against the other.
        /// </summary>
        [SerializeField] private bool _hasIntroCutScene;
        [SerializeField] private PlayableAsset _preIntroCutScene;
        [SerializeField] private PlayableAsset _introCutScene;
        [SerializeField] private bool _hasFinishCutScene;
        [SerializeField] private TimelineAsset _finishCutScene;

        public int LevelNumber { get { return _levelNumber; } }
        public LevelId LevelScene { get { return _levelScene; } }
        /// <summary>
        /// Each play gets its own copies of the targets, so a replay starts from zero with the
        /// amounts set in the asset.
        /// </summary>
        public List<WinCondition> WinConditions { get { return _winConditions.ConvertAll(condition => condition.Copy()); } }
        public string Theme { get { return _theme; } }

        public int StartDifficulty { get { return _startDifficulty; } }
        public int MaxDifficulty { get { return _maxDifficulty; } }
        public float DifficultyChangeTime { get { return _difficultyChangeTime; } }
        /// <summary>
        /// These lists are returned as the stored instances, unlike WinConditions, so a caller's
        /// changes reach the loaded asset's lists.
        /// </summary>
        public List<GameObject> ItemRunnerUsedRoadChunks { get { return _itemRunnerUsedRoadChunks; } }
        public List<GameObject> UsedEnviromentChunks { get { return _usedEnviromentChunks; } }

        public GameObject RoomRunnerRoadChunk { get { return _roomRunnerRoadChunk; } }
        public GameObject RoomTopDownLevel { get { return _roomTopDownLevel; } }

        public bool ShowScanScreen { get { return _showScanScreen; } }
        public bool HasIntroCutScene { get { return _hasIntroCutScene; } }
        public PlayableAsset PreIntroCutScene { get { return _preIntroCutScene; } }
        public PlayableAsset IntroCutScene { get { return _introCutScene; } }
        public bool HasFinishCutScene { get { return _hasFinishCutScene; } }
        public TimelineAsset FinishCutScene { get { return _finishCutScene; } }
    }
}
