/*
 * Camera state machine keyed by CameraMode. Its context holds the created camera and the input
 * service, and LateUpdate forwards to the current state when that state is a camera state.
 */
using Code.Infrastructure.Camera.CameraStates;
using Code.Infrastructure.Input;
using Code.Infrastructure.StateMachine;

namespace Code.Infrastructure.Camera
{
    public class CameraStateMachine : BaseStateMachine<CameraMode, CameraStateMachineContext>
    {
        public CameraStateMachine(CameraStateMachineContext context) : base(context) { }

        public UnityEngine.Camera Camera => Context.cameraLoadedData.Camera;

        /// <summary>
        /// Before the first SwitchState, State is null and this does nothing.
        /// </summary>
        public void LateUpdate() => (State as BaseCameraState)?.LateUpdate();
    }

    public class CameraStateMachineContext
    {
        public CameraLoadedData cameraLoadedData;

        public InputService InputService;

        public class CameraLoadedData
        {
            public UnityEngine.Camera Camera;
        }
    }
}
