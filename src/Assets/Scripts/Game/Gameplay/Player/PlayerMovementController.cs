/*
 * Supplies velocity to a kinematic character motor. Awake registers this component as the motor's
 * controller, SetInputs stores the latest input, and the motor reads a camera-relative walk
 * velocity from UpdateVelocity on each step.
 */
using KinematicCharacterController;
using UnityEngine;

namespace Code.Game.Gameplay.Player
{
    public class PlayerMovementController : MonoBehaviour, ICharacterController
    {
        [SerializeField] private float moveSpeed = 5f;

        private PlayerCharacterInputs _inputs;

        public bool Freeze { get; set; }

        private void Awake() => GetComponent<KinematicCharacterMotor>().CharacterController = this;

        public void SetInputs(ref PlayerCharacterInputs inputs) => _inputs = inputs;

        public void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            // Only the camera's yaw is kept, so pitch never tilts movement; right input 1 at yaw
            // 90 gives velocity (0, 0, -5).
            var yaw = Quaternion.Euler(0f, _inputs.CameraRotation.eulerAngles.y, 0f);
            currentVelocity = Freeze ? Vector3.zero : yaw * new Vector3(_inputs.MoveAxisRight, 0f, _inputs.MoveAxisForward) * moveSpeed;
        }
    }
}
