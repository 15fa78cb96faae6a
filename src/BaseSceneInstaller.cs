/*
 * Zenject installer for the base scene; InstallBindings registers no bindings.
 */
using UnityEngine;
using Zenject;

public class BaseSceneInstaller : Installer<BaseSceneInstaller>
{
	public override void InstallBindings()
	{
	}
}
