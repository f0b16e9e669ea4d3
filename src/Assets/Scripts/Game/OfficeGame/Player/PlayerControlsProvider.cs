/*
 * Passes input to the PlayerMovementController on the same object. Start binds the movement action
 * to keep its latest value. Every Update packs that value with the current camera rotation and
 * hands it on.
 */
using Code.Game.Gameplay.Player;
using Code.Infrastructure.Camera;
using Code.Infrastructure.Input;
using Reflex.Attributes;
using UnityEngine;

namespace Code.OfficeGame.Player
{
    public class PlayerControlsProvider : MonoBehaviour
    {
        [Inject] private InputService _inputService;
        [Inject] private CameraStateMachine _cameraStateMachine;

        private Vector2 _movement;

        /// <summary>
        /// Uses the injected fields, so injection must happen before this object starts.
        /// </summary>
        private void Start()
        {
            _inputService.BindActionPerformed(ActionMappings.OpenMovement, (int)OpenMovementActions.Movement, obj => _movement = obj.ReadValue<Vector2>());
            // Resetting to zero on release stops the character instead of keeping the last
            // direction.
            _inputService.BindActionCancelled(ActionMappings.OpenMovement, (int)OpenMovementActions.Movement, obj => _movement = Vector2.zero);
        }

        private void Update()
        {
            // The stick's y becomes forward and its x becomes right; for example, (0.5, 1) is half
            // right and full forward.
            var inputs = new PlayerCharacterInputs
            {
                MoveAxisForward = _movement.y,
                MoveAxisRight = _movement.x,
                CameraRotation = _cameraStateMachine.Camera.transform.rotation
            };
            GetComponent<PlayerMovementController>().SetInputs(ref inputs);
        }
    }
}
