/*
 * Shows and hides a level-progress window behind a full-screen fade. Show and Hide each build a
 * DOTween sequence that fades the dimming sprite in, toggles the window while the screen is fully
 * covered, then fades it back out. Rebuild runs inside Show's covered moment: it fills in the
 * current level, the item being fixed and a row of level cells for the current group.
 */
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.Characters.ThirdPerson;
using TMPro;

using System.Collections.Generic;

public class LoadScreenMap : MonoBehaviour
{
    [SerializeField]
    private Transform _window;
    [SerializeField]
    private tk2dSprite _zatemneniye;
    [SerializeField]
    private TextMeshPro _currentLevelVisualizer;
    [SerializeField]
    private TextMeshPro _currentFixingItemName;

    [SerializeField]
    private List<LoadScreenMapLevel> _levels;

    public void Show(float showTime)
    {
        if (_window.gameObject.activeSelf == true)
        _window.gameObject.SetActive(false);

        Sequence sequence = DOTween.Sequence();

        // The first half of showTime fades to opaque and the last half fades back, so showTime 1
        // gives two 0.5 s fades plus three 0.01 s gaps.
        sequence.Append(_zatemneniye.SetAlpha(1, showTime / 2).SetEase(Ease.InOutQuad));
        sequence.AppendInterval(0.01f);
        sequence.AppendCallback(() =>
        {
            // Rebuilding before activation means the window never appears with old numbers.
            Rebuild();
            _window.gameObject.SetActive(true);
        });
        sequence.AppendInterval(0.01f);
        sequence.Append(_zatemneniye.SetAlpha(0, showTime / 2).SetEase(Ease.InOutQuad));
        sequence.AppendInterval(0.01f);

        sequence.Play();
    }

    public void Hide(float hideTime)
    {
        if (_window.gameObject.activeSelf == false)
            _window.gameObject.SetActive(true);

        Sequence sequence = DOTween.Sequence();
        // Same shape as Show, but the window is only switched off while the screen is covered.
        sequence.Append(_zatemneniye.SetAlpha(1, hideTime / 2).SetEase(Ease.InOutQuad));
        sequence.AppendInterval(0.01f);
        sequence.AppendCallback(() =>
        {
            _window.gameObject.SetActive(false);
        });
        sequence.AppendInterval(0.01f);
        sequence.Append(_zatemneniye.SetAlpha(0, hideTime / 2).SetEase(Ease.InOutQuad));
        sequence.AppendInterval(0.01f);

        sequence.Play();
    }

    private void Rebuild()
    {
        // Integer division snaps to the start of the current group of levels. With
        // LevelsCountToOneItem 5 and CurrentLevel 7: (6 / 5) * 5 = 5, so the cells show 6, 7, 8
        // and onward.
        int firstLevel = ((GameSettings.CurrentLevel - 1) / GameSettings.LevelsCountToOneItem) * GameSettings.LevelsCountToOneItem;

        _currentLevelVisualizer.text = GameSettings.CurrentLevel.ToString();

        // The same group index (1 in the example above) picks the item config.
        _currentFixingItemName.text = Games.LevelsDictionary.Load().FixingItemsConfigs[(GameSettings.CurrentLevel - 1) / GameSettings.LevelsCountToOneItem].ItemName;

        for(int i = 0; i < _levels.Count; i++)
        {
            // Cells are numbered from firstLevel + 1 in list order.
            _levels[i].Init(firstLevel + i + 1);
        }
    }
}
