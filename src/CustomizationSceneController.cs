/*
 * Manages the customization screen's per-category item scrolls. On the first enable it builds one
 * scroll for each character and category pair found in the item configs and parks each at the
 * hidden position. Picking a character or pressing a category button updates the current character
 * and category and clears preview items on every character. ShowNewPanel then slides the shown
 * scroll out and the matching one in. Selecting an item in a scroll equips it as a preview for the
 * current character and category, or unequips when the item has no config.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public class CustomizationSceneController : MonoBehaviour
{
    /// <summary>
    /// Local positions under the setup parent that scrolls tween between when shown and hidden.
    /// </summary>
    [SerializeField] private Vector3 _scrollShowPos = Vector3.zero;
    [SerializeField] private Vector3 _scrollHidePos = new Vector3(0f, -2f, 0f);
    [Inject] private DiContainer _diContainer;

    [SerializeField] private CharacterScroll _characterScroll;
    [SerializeField] private Transform _scrollSetupParent;
    [SerializeField] private CharacterCustomizationScroll _scrollSample;
    [SerializeField] private CharacterCustomizationScrollItem _scrollItemSample;


    /// <summary>
    /// One scroll per character and category pair, filled once and searched by ShowNewPanel.
    /// </summary>
    private List<CharacterCustomizationScroll> _itemsScrols = new List<CharacterCustomizationScroll>();

    /// <summary>
    /// Null before the first show and after a hide that finds no matching scroll.
    /// </summary>
    private CharacterCustomizationScroll _currentScroll;
    private RunnerCharacterID _currentCharacter;
    private CharacterCustomizationCategoryType _currentCategory;
    private CharacterCustomizationChooseCategoryButton _currentCategorButton;

    /// <summary>
    /// Configs are grouped by character and then by category. Two characters, one with Hat and
    /// Shirt and one with Hat only, therefore yield three scrolls. Each scroll and item is created
    /// through the DI container, which fills its injected fields.
    /// </summary>
    private void InitAllItemsScrolls()
    {
        List<CharacterCustomizationItemConfig> allItems = CharacterCustomizationItemConfigHolder.Load().Configs;
        IEnumerable<IGrouping<RunnerCharacterID, CharacterCustomizationItemConfig>> byCharacterGroups = allItems.GroupBy(obj => obj.Character);

        foreach (var byCharacterGroup in byCharacterGroups)
        {
            IEnumerable<IGrouping<CharacterCustomizationCategoryType, CharacterCustomizationItemConfig>> byCategoryGroups = byCharacterGroup.GroupBy(obj => obj.Category);
            foreach (var byCategoryGroup in byCategoryGroups)
            {
                CharacterCustomizationScroll newScroll = _diContainer.InstantiatePrefabForComponent<CharacterCustomizationScroll>(_scrollSample);
                List<CharacterCustomizationScrollItem> scrollItems = new List<CharacterCustomizationScrollItem>();

                foreach (var item in byCategoryGroup)
                {
                    CharacterCustomizationScrollItem newItem = _diContainer.InstantiatePrefabForComponent<CharacterCustomizationScrollItem>(_scrollItemSample);
                    newItem.Init(item);
                    scrollItems.Add(newItem);
                }

                CharacterCustomizationEquippedItem currentlyEquippedItem = GameSettings.GetEquippedItem(byCharacterGroup.Key, byCategoryGroup.Key);
                
                // A scroll starts on index 0 when nothing is equipped, and otherwise on the item
                // whose config name matches the equipped name.
                if (currentlyEquippedItem.EquippedItemName == CharacterCustomizationEquippedItem.NoneItem)
                {
                    newScroll.InitWithItems(byCharacterGroup.Key, byCategoryGroup.Key, scrollItems, 0);
                }
                else
                {
                    int firstChoosedIndex = scrollItems.FindIndex(obj => obj.Config != null && obj.Config.Name == currentlyEquippedItem.EquippedItemName);
                    newScroll.InitWithItems(byCharacterGroup.Key, byCategoryGroup.Key, scrollItems, firstChoosedIndex);
                }
                
                // The handler equips for the current character and category fields rather than
                // this scroll's own keys, so those fields must match the scroll being shown.
                newScroll.OnSelectNewItem += OnEquippedNewItem;

                _itemsScrols.Add(newScroll);
                newScroll.transform.SetParent(_scrollSetupParent);
                newScroll.transform.localPosition = _scrollHidePos;
            }
        }


    }

    /// <summary>
    /// An item without a config stands for the empty choice and clears the equipped item. Any other
    /// item is equipped only as a preview.
    /// </summary>
    private void OnEquippedNewItem(CharacterCustomizationScrollItem item)
    {
        CharacterCustomizationItemConfig config = item.Config;
        if (config == null)
        {
            CharacterCustomizationEquippedItem equippedItem = GameSettings.GetEquippedItem(_currentCharacter, _currentCategory);
            equippedItem.Unequip();
        }
        else
        {
            CharacterCustomizationEquippedItem equippedItem = GameSettings.GetEquippedItem(_currentCharacter, _currentCategory);
            equippedItem.EquipForPreview(item.Config);
        }

    }

    /// <summary>
    /// Pressing the category that is already current does nothing. Otherwise the previous button is
    /// deselected and every character's preview items are reset before the new scroll is shown.
    /// </summary>
    public void OnCategoryChanged(CharacterCustomizationChooseCategoryButton _chooseButton, CharacterCustomizationCategoryType newCategory)
    {
        if (_currentCategory == newCategory)
        {
            return;
        }
        ("Select new category: " + newCategory.ToString()).LogEditor(Color.green);
        _currentCategory = newCategory;

        if (_currentCategorButton != null)
        {
            _currentCategorButton.Deselect();
        }
        _currentCategorButton = _chooseButton;

        _characterScroll.ItemsInScroll.ForEach(obj => obj.ItemLoaderController.ResetPreviewItems());

        ShowNewPanel();
    }

    /// <summary>
    /// Switching character sets the category to None, so ShowNewPanel hides the current scroll and
    /// shows none until a category is picked.
    /// </summary>
    private void OnSelectNewCharacter(CharacterScrollItem newCharacter)
    {
        if (_currentCharacter == newCharacter.CharacterID)
        {
            return;
        }
        ("Select new character: " + newCharacter.CharacterID.ToString()).LogEditor(Color.green);
        _currentCharacter = newCharacter.CharacterID;

        if (_currentCategorButton != null)
        {
            _currentCategorButton.Deselect();
            _currentCategorButton = null;
        }
        _currentCategory = CharacterCustomizationCategoryType.None;

        _characterScroll.ItemsInScroll.ForEach(obj => obj.ItemLoaderController.ResetPreviewItems());

        CharacterConfig config = GameSettings.CharactersConfigs.Find(candidate => candidate.CharacterID == newCharacter.CharacterID);
        if (config.Unlocked)
        {
            GameSettings.CurrentRunnerCharacter = newCharacter.CharacterID;
        }
        GameSettings.CurrentActiveCharacter = newCharacter.CharacterID;

        ShowNewPanel();
    }

    /// <summary>
    /// A shown scroll first slides to the hidden position over 0.25 s. The matching scroll then
    /// slides in over another 0.25 s and previews its selected item when it arrives.
    /// </summary>
    private void ShowNewPanel()
    {
        if (_currentScroll != null)
        {
            // Killing the running tween stops an earlier hide or show from finishing on top of
            // this one. The move tweens have the scroll's transform as their target.
            if (DOTween.IsTweening(_currentScroll.transform))
            {
                DOTween.Kill(_currentScroll.transform);
            }

            _currentScroll.transform.DOLocalMove(_scrollHidePos, 0.25f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                _currentScroll.gameObject.SetActive(false);
                // The match is looked up when the hide finishes, so the latest character and
                // category win. A call during the hide kills that tween before its OnComplete
                // runs, so only one swap happens.
                _currentScroll = _itemsScrols.Find(scroll => scroll.Character == _currentCharacter && scroll.Category == _currentCategory);
                // None has no scroll, so a new character shows none until a category is chosen.
                if (_currentScroll == null)
                    return;

                _currentScroll.gameObject.SetActive(true);
                _currentScroll.transform.localPosition = _scrollHidePos;

                _currentScroll.transform.DOLocalMove(_scrollShowPos, 0.25f).SetEase(Ease.OutCubic).OnComplete(() =>
                {
                    CharacterCustomizationItemConfig item = _currentScroll.CurrentlySelectedItem.Config;
                    // The empty item has no config, and there is nothing to preview.
                    if (item != null)
                        GameSettings.GetEquippedItem(item.Character, item.Category).EquipForPreview(item);
                });
            });
        }
        else
        {
            // With no scroll shown there is nothing to hide, so the matching scroll, if any,
            // slides in at once.
            _currentScroll = _itemsScrols.Find(scroll => scroll.Character == _currentCharacter && scroll.Category == _currentCategory);
            if (_currentScroll != null)
            {
                _currentScroll.gameObject.SetActive(true);
                _currentScroll.transform.localPosition = _scrollHidePos;

                _currentScroll.transform.DOLocalMove(_scrollShowPos, 0.25f).SetEase(Ease.OutCubic).OnComplete(() =>
                {
                    CharacterCustomizationItemConfig item = _currentScroll.CurrentlySelectedItem.Config;
                    if (item != null)
                        GameSettings.GetEquippedItem(item.Character, item.Category).EquipForPreview(item);
                });
            }
        }
    }

    private void OnEnable()
    {
        _characterScroll.OnSelectNewItem += OnSelectNewCharacter;

        // The scrolls are built once, on the first enable.
        if (_itemsScrols.Count == 0)
            InitAllItemsScrolls();
    }

    private void OnDisable()
    {
        _characterScroll.OnSelectNewItem -= OnSelectNewCharacter;
    }
}
