/*
 * Category tab in the customization scene. A press reports the tab's category to the scene
 * controller and grows the tab to 1.5 times its size, while Deselect scales it back to normal.
 */
using UnityEngine;
using DG.Tweening;

public class CharacterCustomizationChooseCategoryButton : AbstractButton
{
	[Zenject.Inject]
	private CustomizationSceneController _sceneController;
	[SerializeField]
	private CharacterCustomizationCategoryType _category;

	protected override void ButtonAction()
	{
		_sceneController.OnCategoryChanged(this, _category);	
        Select();
	}

    private void Select()
    {
        // Any scale tween already running on this transform is killed first, so the new one does
        // not fight a half-finished Select or Deselect.
        if (DOTween.IsTweening(transform, false))
            DOTween.Kill(transform, false);
        transform.DOScale(Vector3.one * 1.5f, 0.25f).SetEase(Ease.InOutCubic);
    }

    public void Deselect()
    {
        if (DOTween.IsTweening(transform, false))
            DOTween.Kill(transform, false);
        transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.InOutCubic);
    }
}
