/*
 * Lays out the platformer choose-character panel to the screen width and fills its scroll with one
 * entry per fixing item config. Start measures the width once. CalculateUI sizes the backgrounds,
 * scroll area and progress bar and sets the status label, and InitItemsInScroll refreshes the
 * entries and the scroll position. Both methods run again whenever the level number changes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ChooseCharacterUIPlatformer : MonoBehaviour
{
    [SerializeField] tk2dCamera cameraForWidth;

    float width;

    [SerializeField] tk2dTiledSprite mainBg;
    [SerializeField] List<tk2dSlicedSprite> itemsMainBg = new List<tk2dSlicedSprite>();
    [SerializeField] tk2dUIScrollableArea scrollArea;
    [SerializeField] tk2dSlicedSprite progressbarBg;
    [SerializeField] tk2dSlicedSprite progressbarBar;
    [SerializeField] Transform _progressBarMask;
    [SerializeField] TextMeshPro _progressBarLabel;

    [SerializeField] List<ChooseCharacterUIPlatformerScrollItem> _itemsInScroll;

    private void OnEnable()
    {
        GameSettings.OnLevelNumberChanged += InitItemsInScroll;
        GameSettings.OnLevelNumberChanged += CalculateUI;
    }

    private void OnDisable()
    {
        GameSettings.OnLevelNumberChanged -= InitItemsInScroll;
        GameSettings.OnLevelNumberChanged -= CalculateUI;
    }

    void Start()
    {
        // Width is stored in hundredths of the camera's extents, so an extent of 10.8 gives 1080.
        width = Mathf.Round(cameraForWidth.ScreenExtents.width * 100);

        // CalculateUI runs first because InitItemsInScroll reads the visible and content lengths
        // that it sets.
        CalculateUI();
        InitItemsInScroll();
    }

    private void InitItemsInScroll()
    {
        List<Games.FixingItemConfig> itemsConfigs = Games.LevelsDictionary.Load().FixingItemsConfigs;
        // Entries are paired with configs by index, so the serialized list needs at least as many
        // entries as there are configs.
        for (int i = 0; i < itemsConfigs.Count; i++)
        {
            _itemsInScroll[i].Init(itemsConfigs[i]);
        }
        int lastFixedIndex = itemsConfigs.FindLastIndex(obj => obj.Fixed);

        // FindLastIndex returns -1 when nothing is fixed; that case and index 0 both reset the
        // scroll to its start.
        if (lastFixedIndex > 0)
        {
            float setToX = scrollArea.contentContainer.transform.InverseTransformPoint(_itemsInScroll[lastFixedIndex].transform.position).x;
            // With x 5.26 and a visible length of 7.17, 5.26 - 3.585 is positive, so Value becomes
            // 5.26 / ContentLength. Otherwise the value is left as it was.
            if (setToX - scrollArea.VisibleAreaLength / 2 > 0)
            {
                scrollArea.Value = setToX / scrollArea.ContentLength;
            }
        }
        else
        {
            scrollArea.Value = 0;
        }
    }

    void CalculateUI()
    {
        float calculateWidth = width - 204;
        mainBg.dimensions = new Vector2(calculateWidth, mainBg.dimensions.y);

        calculateWidth = 0;
        calculateWidth = width - 90;
        itemsMainBg.ForEach(a => a.dimensions = new Vector2(calculateWidth, a.dimensions.y));

        calculateWidth = 0;
        calculateWidth = width / 100 - 2.24f - 1.39f;
        scrollArea.VisibleAreaLength = calculateWidth;
        scrollArea.ContentLength = 2.63f * (_itemsInScroll.Count - 1);

        calculateWidth = 0;
        calculateWidth = width - 92;
        progressbarBg.dimensions = new Vector2(calculateWidth, progressbarBg.dimensions.y);
        calculateWidth -= 16;
        progressbarBar.dimensions = new Vector2(calculateWidth, progressbarBar.dimensions.y);

        // At level 21 progress is 0.2, so with a 1080 width the 972-wide bar moves its mask 972 *
        // 0.2 / 100 = 1.944 units.
        float progress = (GameSettings.CurrentLevel - 1) / 100f;

        _progressBarMask.localPosition = Vector3.right * calculateWidth * progress / 100;


        int currentCount = 0;

        // Integer division picks the status key: level 21 with 5 levels per item gives 20 / 5 = 4,
        // so the key is ChooseCharacter.Status_4.
        if (Games.LevelsDictionary.GameComplete)
            currentCount = 34 / GameSettings.LevelsCountToOneItem;
        else
            currentCount = (GameSettings.CurrentLevel - 1) / GameSettings.LevelsCountToOneItem;

        _progressBarLabel.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue(string.Format("ChooseCharacter.Status_{0}", currentCount)), ((progress*100).ToString("0")));
    }
}
