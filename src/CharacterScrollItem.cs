/*
 * Scroll entry for one character, exposing its id and item loader and showing selection through a
 * particle effect and the animator's "Choosed" bool.
 */
using UnityEngine;

public class CharacterScrollItem : BaseScrollItem
{
    [SerializeField] private RunnerCharacterID _characterID;
    [SerializeField] private Animator _characterAnimator;
    [SerializeField] private ParticleSystem _selectedPS;
    [SerializeField] private CharacterCustomizationItemLoader _itemLoaderController;

    public RunnerCharacterID CharacterID { get { return _characterID; } }
    public CharacterCustomizationItemLoader ItemLoaderController { get { return _itemLoaderController; } }

    void OnEnable()
    {
        // Stopping on enable makes a newly shown item start without the selection effect.
        // Stop(true) also stops child particle systems.
        _selectedPS.Stop(true);
    }

    public override void OnSelect()
    {
        _selectedPS.Play();  
        _characterAnimator.SetBool("Choosed", true);
    }

    public override void OnDeselect()
    {
        _selectedPS.Stop(true);
        _characterAnimator.SetBool("Choosed", false);
    }
}
