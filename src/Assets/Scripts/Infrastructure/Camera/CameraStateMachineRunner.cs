/*
 * Forwards Unity's LateUpdate to CameraStateMachine; Construct must run before the first
 * LateUpdate, or that call throws.
 */
using UnityEngine;

namespace Code.Infrastructure.Camera
{
    public class CameraStateMachineRunner : MonoBehaviour
    {
        private CameraStateMachine _cameraStateMachine;

        public void Construct(CameraStateMachine cameraStateMachine)
        {
            _cameraStateMachine = cameraStateMachine;
        }

        private void LateUpdate() => _cameraStateMachine.LateUpdate();
    }
}
