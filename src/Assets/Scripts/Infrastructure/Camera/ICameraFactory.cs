/*
 * Builds the camera state machine asynchronously, returning loaded camera data, and creates a
 * runner for it.
 */
using Cysharp.Threading.Tasks;

namespace Code.Infrastructure.Camera
{
    public interface ICameraFactory
    {
        UniTask<CameraStateMachineContext.CameraLoadedData> CreateCameraStateMachine();
        void CreateCameraStateMachineRunner(CameraStateMachine cameraStateMachine);
    }
}
