/*
 * Registers the testing level's data and, once the scene container is built, lets the player
 * factory inject the player into that container. It then publishes the container under
 * SceneId.Testing, which TestingState waits for and BattleState reads, and Dispose withdraws that
 * entry.
 */
using System;
using Code.Game.Gameplay.Player.Factory;
using Code.Infrastructure.SceneLoader;
using Cysharp.Threading.Tasks;
using R3;
using Reflex.Core;
using UnityEngine;

namespace Code.Game.TestingLevel
{
    public class TestingLevelSceneInstaller : MonoBehaviour, IInstaller, IDisposable
    {
        [SerializeField] private TestingLevelData testingLevelData;
        
        private IDisposable _onContainerBuildDisposable;
        
        private ISceneContainerManager _sceneContainerManager;

        public void InstallBindings(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterValue(testingLevelData);

            // The subscription is disposed after the first build callback, so the handler runs
            // once.
            _onContainerBuildDisposable = Observable
                .FromEvent<Container>(
                    h => containerBuilder.OnContainerBuilt += h,
                    h => containerBuilder.OnContainerBuilt -= h)
                .Subscribe(x => OnContainerBuilt(x).Forget());
        }

        private async UniTaskVoid OnContainerBuilt(Container container)
        {
            await UniTask.Yield();
            
            container.Resolve<IPlayerFactory>().InjectPlayer(container);
            _onContainerBuildDisposable.Dispose();
            
            _sceneContainerManager = container.Resolve<ISceneContainerManager>();
            // Add throws if a Testing container is already registered; Dispose removes it and
            // needs this method to have set the manager first.
            _sceneContainerManager.ScenesContainers.Add(SceneId.Testing, container);
        }

        public void Dispose()
        {
            _sceneContainerManager.ScenesContainers.Remove(SceneId.Testing);
        }
    }
}
