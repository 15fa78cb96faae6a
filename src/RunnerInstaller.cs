/*
 * Binds the character camera under the id BillBoardCamera and loads the theme config holder from
 * Resources, both as single instances.
 */
using UnityEngine;
using Zenject;

public class RunnerInstaller : MonoInstaller<RunnerInstaller> {
	[SerializeField] private Camera characterCamera;

	public override void InstallBindings() {
		Container.Bind<Camera>()
			.WithId("BillBoardCamera")
			.FromInstance(characterCamera)
			.AsSingle();
		
		Container.Bind<ThemeConfigHolder>().FromScriptableObjectResource("Themes/ThemeConfigHolder").AsSingle();
	}
}
