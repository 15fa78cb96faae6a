/*
 * Binds the assigned character camera as the Camera that is injected under the id BillBoardCamera.
 */
using UnityEngine;
using Zenject;

public class RoomRunnerInstaller : MonoInstaller
{
    [SerializeField]
    private Camera characterCamera;

    public override void InstallBindings()
    {
        Container.Bind(typeof(Camera)).WithId("BillBoardCamera").FromInstance(characterCamera).AsSingle();
    }
}
