namespace Advertisment.Additional
{
    /// <summary>
    /// Silences the game while a full-screen ad shows and brings the sound back when it finishes
    /// or closes. It hooks itself to AdvertismentController, so it must be created after the
    /// controller's Instance is set.
    /// </summary>
    public class AdvertismentSoundSwitcher
    {
        private const string MusicTag = "bgmusic";

        private bool _muted;

        public AdvertismentSoundSwitcher()
        {
            AdvertismentController.Instance.OnShowed += ShowedHandler;
            AdvertismentController.Instance.OnFinished += RestoreHandler;
            AdvertismentController.Instance.OnClosed += RestoreHandler;
        }

        private void ShowedHandler(AdType adType)
        {
            // A banner leaves the game on screen, so its sound stays.
            if (adType == AdType.Banner_top)
                return;

            _muted = true;
            // Plain sounds play with an empty tag.
            SoundManager.ChangeSoundVolume(SoundKeyType.tag, string.Empty, 0f, 0f);
            SoundManager.ChangeSoundVolume(SoundKeyType.tag, MusicTag, 0f, 0f);
        }

        private void RestoreHandler(AdType adType)
        {
            if (!_muted)
                return;

            _muted = false;
            SoundManager.ChangeSoundVolume(SoundKeyType.tag, string.Empty, 1f, 0.1f);
            // PopupManager keeps the music at half while a popup is open.
            PopupManager popups = UnityEngine.Object.FindObjectOfType<PopupManager>();
            SoundManager.ChangeSoundVolume(SoundKeyType.tag, MusicTag, popups != null && popups.IsAnyPopupsOpened ? 0.5f : 1f, 0.1f);
        }
    }
}
