/*
 * Base for camera states keyed by CameraMode that share one context. Update and LateUpdate do
 * nothing unless a state overrides them.
 */
using Code.Infrastructure.StateMachine;

namespace Code.Infrastructure.Camera.CameraStates
{
    public abstract class BaseCameraState : BaseState<CameraMode, CameraStateMachineContext>
    {
        protected BaseCameraState(CameraStateMachineContext context) : base(context) { }

        public virtual void Update() { }

        public virtual void LateUpdate() { }
    }
}
