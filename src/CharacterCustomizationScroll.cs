/*
 * Endless scroll of customization items for one character and category. InitWithItems copies the
 * given items and pads the list with clones until it holds more entries than there are scroll
 * positions. It then parks every entry at the first position and passes the selected index to the
 * base scroll's Init.
 */
using System.Collections.Generic;
using System.Linq;
using Zenject;
using UnityEngine;

public class CharacterCustomizationScroll : BaseEndlessScroll<CharacterCustomizationScrollItem>
{
    [Inject]
    private DiContainer _diContainer;
    private RunnerCharacterID _character;
    private CharacterCustomizationCategoryType _category;

    public RunnerCharacterID Character
    {
        get 
        {
            return this._character;
        }
    }
    public CharacterCustomizationCategoryType Category
    {
        get
        {
            return this._category;
        }
    }

    public void InitWithItems(RunnerCharacterID character, CharacterCustomizationCategoryType category, List<CharacterCustomizationScrollItem> newItems, int selectedNumber = 0)
    {
        _character = character;
        _category = category;
        _itemsInScroll = newItems.Select(obj => obj).ToList();
        // With 2 items and 4 positions the target is 5 entries: the list grows from 2 to 4 to 6,
        // always by whole batches of the originals.
        while (_itemsInScroll.Count < _scrollPositions.Count + 1)
        {
            _itemsInScroll.AddRange(newItems.Select(obj =>
            {
                CharacterCustomizationScrollItem newItem = _diContainer.InstantiatePrefabForComponent<CharacterCustomizationScrollItem>(obj);
                // Items without a config are cloned as they are and left uninitialised.
                if (obj.Config != null)
                {
                    newItem.Init(obj.Config);
                }
                return newItem;
            }).ToList());
        }

        _itemsInScroll.ForEach(obj => 
        {
            obj.transform.SetParent(_scrollPositions[0]);
            obj.transform.localPosition = Vector3.zero;
            obj.gameObject.SetActive(true);
        });
        Init(selectedNumber);
    }
}
