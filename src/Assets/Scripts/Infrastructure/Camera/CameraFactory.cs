/*
 * Creates the camera GameObject, with an AudioListener and a Camera, that CameraStateMachine uses.
 * It also creates a runner object that forwards LateUpdate to that machine.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Code.Infrastructure.Camera
{
    public class CameraFactory : ICameraFactory
    {
        public UniTask<CameraStateMachineContext.CameraLoadedData> CreateCameraStateMachine()
        {
            GameObject camera = new GameObject();
            camera.AddComponent<AudioListener>();

            return UniTask.FromResult(new CameraStateMachineContext.CameraLoadedData
            {
                Camera = camera.AddComponent<UnityEngine.Camera>()
            });
        }

        /// <summary>
        /// Without this runner, nothing calls CameraStateMachine.LateUpdate and camera states never
        /// move the camera.
        /// </summary>
        public void CreateCameraStateMachineRunner(CameraStateMachine cameraStateMachine)
        {
            new GameObject().AddComponent<CameraStateMachineRunner>().Construct(cameraStateMachine);
        }
    }
}
