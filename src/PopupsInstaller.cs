using Zenject;

/// <summary>
/// Scene bindings for the popups layer: PopupManager (bound in the scene) creates popups through
/// this factory.
/// </summary>
public class PopupsInstaller : MonoInstaller<PopupsInstaller>
{
    public override void InstallBindings()
    {
        Container.Bind<PopupFactory>().AsSingle();
    }
}
