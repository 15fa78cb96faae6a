/*
 * Drives the character choice screen. Each character the scroll selects updates the chosen marker
 * and the buy button from its CharacterConfig and is recorded in GameSettings. A purchase pays
 * with bolts; if the payment fails, a not-enough-money popup appears whose callback retries the
 * payment.
 */
using UnityEngine;
using Zenject;

public class ChooseCharacterController : MonoBehaviour
{
    [Inject] private PopupManager _popupManager;
    [Inject] private Wallet _wallet;

    [SerializeField] private CharacterScroll _scroll;
    [SerializeField] private ChooseCharacterBuyButton _buyButton;
    [SerializeField] private Transform _choosedButton;
    [SerializeField] private ParticleSystem _buyCharacterParticles;

    public static bool SomeItemFixed;

    /// <summary>
    /// The runner character changes only for unlocked characters, while the active character always
    /// follows the scroll, so a locked character can be browsed without being played.
    /// </summary>
    private void OnSelectCharacer(CharacterScrollItem character)
    {
        CharacterConfig config = GameSettings.CharactersConfigs.Find(candidate => candidate.CharacterID == character.CharacterID);
        if (_choosedButton.gameObject.activeSelf != config.Unlocked)
        {
            _choosedButton.gameObject.SetActive(config.Unlocked);
        }

        if (_buyButton.gameObject.activeSelf != config.LockedForBolts)
        {
            _buyButton.gameObject.SetActive(config.LockedForBolts);
        }
        if (config.Unlocked)
        {
            GameSettings.CurrentRunnerCharacter = character.CharacterID;
        }
        else
        {
            _buyButton.Init(config);
        }

        GameSettings.CurrentActiveCharacter = character.CharacterID;
    }

    public void BuyCharacter()
    {
        CharacterConfig characerConfig = GameSettings.CharactersConfigs.Find(candidate => candidate.CharacterID == _scroll.CurrentlySelectedItem.CharacterID);
        // On success the config is marked bought and OnSelectCharacer runs again so the marker and
        // buttons reflect the unlock.
        if (_wallet.BuyForBolts(characerConfig.Price))
        {
            characerConfig.IsBought = true;
            SoundManager.PlaySound("runnerDetailGet");
            _buyCharacterParticles.Play();
            OnSelectCharacer(_scroll.CurrentlySelectedItem);
        }
        else
        {
            // The callback reuses the config captured at the first press but reads the scroll's
            // selected item only when it runs.
            _popupManager.ShowPopup(PopupId.NotEnouthMoney, null, characerConfig.Price, new System.Action(() =>
            {
                if (_wallet.BuyForBolts(characerConfig.Price))
                {
                    characerConfig.IsBought = true;
                    SoundManager.PlaySound("runnerDetailGet");
                    _buyCharacterParticles.Play();
                    OnSelectCharacer(_scroll.CurrentlySelectedItem);
                }
            }));
        }
    }

    private void OnEnable()
    {
        _scroll.OnSelectNewItem += OnSelectCharacer;
    }

    private void OnDisable()
    {
        _scroll.OnSelectNewItem -= OnSelectCharacer;
    }



}
