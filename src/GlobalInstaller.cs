/*
 * Registers the game-wide services with the Zenject container as singletons. As a result, every
 * consumer that injects a LevelChanger, Wallet, store controller or request checker receives the
 * same instance.
 */
using Games;
using Store;
using UnityEngine;
using Zenject;

public class GlobalInstaller : MonoInstaller
{
    [SerializeField]
    GameObject connectionToStoreScreenPrefab;

    public override void InstallBindings()
    {
        Container.Bind<LevelChanger>().AsSingle();
        // The loading screen is built from a prefab under Resources and is injected wherever a
        // LoadscreenManager is requested.
        Container.Bind<LoadscreenManager>().To<LoadingScreenGates>().FromComponentInNewPrefabResource("GUI/LoadscreenCameraPrefab").AsSingle();
        Container.Bind<InAppDictionary>().AsSingle();
        Container.Bind<InAppController>().FromComponentInNewPrefab(connectionToStoreScreenPrefab).AsSingle();
        Container.Bind<IInAppManager>().To<GooglePlayInAppManager>().AsSingle();
        Container.Bind<IEncryptionService>().To<NoEncryptionService>().AsSingle();
        Container.Bind<Wallet>().AsSingle();
        Container.Bind<PushRequestPopupRequestChecker>().FromNew().AsSingle();
        Container.Bind<VotePopupRequestChecker>().FromNew().AsSingle();
        Container.Bind<ILowEndDeviceDetector>().To<LowEndDeviceDetector>().AsSingle();
        // Binding it as IInitializable makes Zenject call its Initialize once during container
        // startup.
        Container.Bind<IInitializable>().To<AdvertismentRewardListener>().AsSingle();
    }

}
