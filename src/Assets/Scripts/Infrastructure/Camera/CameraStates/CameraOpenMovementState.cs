/*
 * Mouse-look camera state. Callbacks bound once in the constructor store the latest look delta.
 * EnterState reads the camera's angles into yaw and signed pitch, and each LateUpdate adds the
 * delta to them and writes the camera rotation. The State attribute lets BaseStateMachine find and
 * build it.
 */
using Code.Infrastructure.Generators;
using Code.Infrastructure.Input;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Code.Infrastructure.Camera.CameraStates
{
    [State(typeof(CameraMode), typeof(CameraStateMachineContext), ManualInherit = true)]
    public partial class CameraOpenMovementState : BaseCameraState
    {
        private const float SENSITIVITY = 0.1f;
        private const float MAX_PITCH = 80f;

        /// <summary>
        /// x holds yaw and y holds pitch, both in degrees.
        /// </summary>
        private Vector2 _rotation;
        private Vector2 _mouseDelta;

        public CameraOpenMovementState(CameraStateMachineContext context) : base(context)
        {
            // Bound for the object's whole life, so _mouseDelta keeps updating while other modes
            // are active.
            context.InputService.BindActionPerformed(ActionMappings.OpenMovement, (int)OpenMovementActions.Watchment, obj => _mouseDelta = obj.ReadValue<Vector2>());
            context.InputService.BindActionCancelled(ActionMappings.OpenMovement, (int)OpenMovementActions.Watchment, obj => _mouseDelta = Vector2.zero);
        }

        public override CameraMode MyState => CameraMode.OpenMovement;

        public override UniTask EnterState()
        {
            var euler = Context.cameraLoadedData.Camera.transform.rotation.eulerAngles;
            // eulerAngles gives pitch in 0 to 360, so 350 becomes -10 to fit the signed clamp
            // range, while 30 stays 30.
            _rotation = new Vector2(euler.y, euler.x > 180f ? euler.x - 360f : euler.x);
            return UniTask.CompletedTask;
        }

        public override UniTask ExitState() => UniTask.CompletedTask;

        public override void LateUpdate()
        {
            _rotation.x += _mouseDelta.x * SENSITIVITY;
            // Positive mouse y lowers pitch, which looks up. A delta of 20 moves pitch 0 to -2,
            // and pitch stays within -80 to 80.
            _rotation.y = Mathf.Clamp(_rotation.y - _mouseDelta.y * SENSITIVITY, -MAX_PITCH, MAX_PITCH);
            Context.cameraLoadedData.Camera.transform.rotation = Quaternion.Euler(_rotation.y, _rotation.x, 0);
        }
    }
}
