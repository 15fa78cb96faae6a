/*
 * Exposes the scene's assigned MapSceneController to injection as an instance binding.
 */
using UnityEngine;
using Zenject;

namespace Map
{
    public class MapInstaller : MonoInstaller
    {
        [SerializeField]
        private MapSceneController mapSceneController;

        public override void InstallBindings()
        {
            Container.BindInstance(mapSceneController);
        }
    }
}
