/*
 * Builds the global services by hand at start and then enters the Testing app state. Input, camera
 * and scene containers are registered in the project container that SceneLoader uses as every
 * scene's parent. The three audio loads run in parallel, and the first switch waits for them.
 */
using Code.Infrastructure.Audio;
using Code.Infrastructure.Camera;
using Code.Infrastructure.Input;
using Code.Infrastructure.SceneLoader;
using Cysharp.Threading.Tasks;
using Reflex.Core;
using UnityEngine;

namespace Code.Infrastructure.App
{
    public class GameBootstrapper : MonoBehaviour
    {
        /// <summary>
        /// Forget detaches the async chain, so Start returns at once.
        /// </summary>
        private void Start() => Bootstrap().Forget();

        private async UniTaskVoid Bootstrap()
        {
            var inputService = new InputService();
            var cameraFactory = new CameraFactory();
            // The camera must exist and inputService must be in the context here, because the
            // constructor builds every camera state and the open-movement state binds input as it
            // is built.
            var camera = new CameraStateMachine(new CameraStateMachineContext { cameraLoadedData = await cameraFactory.CreateCameraStateMachine(), InputService = inputService });
            cameraFactory.CreateCameraStateMachineRunner(camera);
            var sceneContainerManager = new SceneContainerManager();
            var projectBuilder = new ContainerBuilder();
            projectBuilder.RegisterValue(inputService);
            projectBuilder.RegisterValue(camera);
            // Registered only under ISceneContainerManager, so it resolves by that interface.
            projectBuilder.RegisterValue(sceneContainerManager, new[] { typeof(ISceneContainerManager) });

            var audioFactory = new AudioFactory();
            var audioSourcePool = new AudioSourcePool();
            var audioService = new AudioService(audioFactory, audioSourcePool);
            // AudioService must not be used until all three loads finish.
            await UniTask.WhenAll(audioFactory.LoadConfigs(), audioSourcePool.LoadConfigs(), audioService.LoadMixerAsset());

            var context = new AppStateMachineContext { InputService = inputService, SceneLoader = new SceneLoader.SceneLoader(projectBuilder.Build()), SceneContainerManager = sceneContainerManager, Camera = camera, AudioService = audioService };
            context.StateMachine = new AppStateMachine(context);
            await context.StateMachine.SwitchState(AppStates.Testing);
        }
    }
}
