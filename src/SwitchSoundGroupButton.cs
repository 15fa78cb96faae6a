/*
 * Toggles one sound group on click; _activeSprite is shown while the group is disabled, synced in
 * Awake and after each toggle.
 */
using UnityEngine;

public class SwitchSoundGroupButton : AbstractButton
{
    [SerializeField]
    private SoundGroup _group;

    [SerializeField]
    private GameObject _activeSprite;

    protected  override void Awake()
    {
        base.Awake();

        _activeSprite.SetActive(!SoundManager.GetSoundGroupState(_group));
    }

    protected override void ButtonAction()
    {
        _activeSprite.SetActive(!SoundManager.SwitchSoundGroupState(_group));
    }
}
