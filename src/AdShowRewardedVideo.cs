using Advertisment;
using UnityEngine;

/// <summary>
/// Shows a rewarded ad; the popup listening for the reward tag grants the reward.
/// </summary>
public class AdShowRewardedVideo : AbstractButton
{
    [SerializeField]
    private string _rewardTag = string.Empty;

    protected override void ButtonAction()
    {
        AdvertismentController.Instance.Show(AdType.Rewarded, _rewardTag);
    }

    /// <summary>
    /// Stops taking taps and dims the button's sprite, if it has one. Popups may call it while
    /// being injected, before Awake, so the collider is looked up here.
    /// </summary>
    public void DisableButton()
    {
        // A disabled touch object no longer listens to its tk2dUIItem.
        enabled = false;
        GetComponent<Collider>().enabled = false;

        tk2dBaseSprite sprite = GetComponentInChildren<tk2dBaseSprite>();
        if (sprite != null)
            sprite.color = new Color(0.5f, 0.5f, 0.5f, 1f);
    }
}
