using System;

namespace Advertisment
{
    /// <summary>
    /// An ad source: AdvertismentController is the facade and forwards to the network's behaviour.
    /// </summary>
    public interface IAdBehavior
    {
        event Action<AdType> OnLoaded;
        event Action<AdType> OnFailedLoad;
        event Action<AdType> OnClosed;
        event Action<AdType> OnFinished;
        event Action<AdType> OnShowed;
        event Action<AdType> OnClicked;
        event OnRewardRecievedDelegate OnRewardRecieved;

        bool IsAvailable(AdType adType);
        bool Show(AdType adType);
        bool Show(AdType adType, string tag);
        void Hide(AdType adType);
    }
}
