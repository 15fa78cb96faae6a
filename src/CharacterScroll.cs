/*
 * Character selection scroll: fills the base endless scroll with injected copies of the character
 * prefabs, then starts it on the character currently active in GameSettings.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public class CharacterScroll : BaseEndlessScroll<CharacterScrollItem>
{
    [Inject] private DiContainer _diContainer;
    [SerializeField] private List<CharacterScrollItem> _itemsPrefabs;

    protected override void Start()
    {
        Init();
        base.Start();
    }

    public override void Init()
    {
        // Whole prefab sets are added until there is one item more than there are scroll
        // positions. With 3 prefabs and 5 positions, two passes give 6 items.
        while (_itemsInScroll.Count < _scrollPositions.Count + 1)
        {
            _itemsInScroll.AddRange(_itemsPrefabs.Select( prefab => _diContainer.InstantiatePrefabForComponent<CharacterScrollItem>(prefab)));
        }

        int choosedIndex = _itemsInScroll.FindIndex(obj => obj.CharacterID == GameSettings.CurrentActiveCharacter);
        Init(choosedIndex);
    }
}
