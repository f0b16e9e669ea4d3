/*
 * Runs a free-flying battle mode camera. Input callbacks bound on enter store the latest move and
 * look vectors, and each LateUpdate turns them into yaw, pitch and a collision-aware move.
 * Movement first pushes the camera out of overlapping colliders, then sweeps a sphere along the
 * displacement and slides along up to two surfaces. A trigger sphere collider on the camera,
 * created once and kept in a field, is the shape used for penetration tests. Exit unbinds the four
 * callbacks bound on enter.
 */
using System;
using Code.Infrastructure.Camera;
using Code.Infrastructure.Camera.CameraStates;
using Code.Infrastructure.Generators;
using Code.Infrastructure.Input;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Code.Game.OfficeGame.BattleMode
{
    [State(typeof(CameraMode), typeof(CameraStateMachineContext), ManualInherit = true)]
    public partial class CameraBattleModeState : BaseCameraState
    {
        /// <summary>
        /// Yaw in x and pitch in y, in degrees, accumulated from mouse deltas.
        /// </summary>
        private Vector2 _rotation = Vector2.zero;
        /// <summary>
        /// Latest look and move input, reset to zero when the action is cancelled, so the camera
        /// stops when input ends.
        /// </summary>
        private Vector2 _mouseDelta;
        private Vector2 _movement;

        /// <summary>
        /// A mouse delta of 50 turns the camera by 5 degrees at this sensitivity.
        /// </summary>
        [Header("Look Settings")]
        private float _sensitivityX = 0.1f;
        private float _sensitivityY = 0.1f;

        [Header("Spectator Flight Settings")]
        private float _moveSpeed = 12f;
        /// <summary>
        /// The same radius is used for overlap tests, sphere casts and the dummy collider.
        /// </summary>
        private float _cameraRadius = 0.25f;
        
        /// <summary>
        /// Gap kept between the camera sphere and surfaces so the next cast does not start already
        /// touching.
        /// </summary>
        private const float SKIN_WIDTH = 0.015f;
        /// <summary>
        /// Bounces 0 and 1 slide along surfaces; a third hit stops the move.
        /// </summary>
        private const int MAX_SLIDE_BOUNCES = 3;
        
        /// <summary>
        /// All bits set, so every layer blocks the camera.
        /// </summary>
        private LayerMask _obstacleMask = ~0;
        private float _verticalMovement;

        private SphereCollider _dummySphere;
        /// <summary>
        /// Overlaps beyond eight colliders are not reported to Depenetrate for that frame.
        /// </summary>
        private readonly Collider[] _overlapBuffer = new Collider[8];

        public CameraBattleModeState(CameraStateMachineContext context) : base(context) { }

        public override CameraMode MyState => CameraMode.BattleMode;

        public override UniTask EnterState()
        {
            Context.InputService.BindActionPerformed(ActionMappings.BattleMode, (int)BattleModeActions.Movement, SetMovement);
            Context.InputService.BindActionCancelled(ActionMappings.BattleMode, (int)BattleModeActions.Movement, ResetMovement);
            
            Context.InputService.BindActionPerformed(ActionMappings.BattleMode, (int)BattleModeActions.Watchment, LookPerformed);
            Context.InputService.BindActionCancelled(ActionMappings.BattleMode, (int)BattleModeActions.Watchment, LookCancelled);
            // Rotation is seeded from the camera's current orientation so entering the state does
            // not snap the view.
            var cameraTransform = Context.cameraLoadedData.Camera.transform;
            var euler = cameraTransform.rotation.eulerAngles;
            _rotation.x = euler.y;
            // Euler pitch comes back in 0..360, so 350 becomes -10 and fits the ±89.9 clamp.
            _rotation.y = euler.x > 180f ? euler.x - 360f : euler.x;

            // The camera stays about its radius away from surfaces, so a near plane at or beyond
            // that radius could cut into nearby walls; 0.05 keeps it inside the sphere.
            if (Context.cameraLoadedData.Camera.nearClipPlane >= _cameraRadius)
            {
                Context.cameraLoadedData.Camera.nearClipPlane = 0.05f;
            }
            
            // Depenetrate needs the dummy sphere, so it must exist before the first LateUpdate.
            EnsureDummySphere(cameraTransform);
            
            return UniTask.CompletedTask;
        }

        public override UniTask ExitState()
        {
            Context.InputService.UnbindActionPerformed(ActionMappings.BattleMode, (int)BattleModeActions.Movement, SetMovement);
            Context.InputService.UnbindActionCancelled(ActionMappings.BattleMode, (int)BattleModeActions.Movement, ResetMovement);
            
            Context.InputService.UnbindActionPerformed(ActionMappings.BattleMode, (int)BattleModeActions.Watchment, LookPerformed);
            Context.InputService.UnbindActionCancelled(ActionMappings.BattleMode, (int)BattleModeActions.Watchment, LookCancelled);
            return UniTask.CompletedTask;
        }

        private void SetMovement(InputAction.CallbackContext obj) => _movement = obj.ReadValue<Vector2>();
        private void ResetMovement(InputAction.CallbackContext obj) => _movement = Vector2.zero;

        private void LookCancelled(InputAction.CallbackContext obj) => _mouseDelta = Vector2.zero;
        private void LookPerformed(InputAction.CallbackContext obj) => _mouseDelta = obj.ReadValue<Vector2>();

        /// <summary>
        /// All per-frame work happens in LateUpdate.
        /// </summary>
        public override void Update()
        {
        }

        public override void LateUpdate()
        {
            var cameraTransform = Context.cameraLoadedData.Camera.transform;
            // Unscaled time keeps the camera moving while the time scale is zero.
            float dt = Time.unscaledDeltaTime;

            // For a delta of (20, -10): yaw gains 2 and pitch rises by 1.
            _rotation.x += _mouseDelta.x * _sensitivityX;
            _rotation.y -= _mouseDelta.y * _sensitivityY;
            // Clamping short of 90 keeps the view from flipping over the pole.
            _rotation.y = Mathf.Clamp(_rotation.y, -89.9f, 89.9f);

            cameraTransform.rotation = Quaternion.Euler(_rotation.y, _rotation.x, 0);

            // Forward includes pitch, so looking down and moving forward descends.
            Vector3 moveDir = (cameraTransform.forward * _movement.y) + (cameraTransform.right * _movement.x);
            
            // Only lengths above 1 are normalized: diagonal (1,1) of length 1.41 becomes 1, while
            // partial stick input keeps its smaller speed.
            if (moveDir.sqrMagnitude > 1f)
                moveDir.Normalize();

            Vector3 position = cameraTransform.position;
            
            // Runs every frame, even without input, so colliders moving into the camera push it
            // out.
            position = Depenetrate(position);

            if (moveDir.sqrMagnitude > 0.0001f)
            {
                Vector3 displacement = moveDir * (_moveSpeed * dt);
                position = CollideAndSlide(position, displacement);
            }

            cameraTransform.position = position;
        }

        /// <summary>
        /// Pushes the position out of every overlapping collider by its penetration depth plus
        /// skin. The position moves as each collider is handled, so later colliders are tested from
        /// the corrected spot.
        /// </summary>
        private Vector3 Depenetrate(Vector3 position)
        {
            int count = Physics.OverlapSphereNonAlloc(
                position,
                _cameraRadius,
                _overlapBuffer,
                _obstacleMask,
                QueryTriggerInteraction.Ignore
            );

            for (int i = 0; i < count; i++)
            {
                Collider col = _overlapBuffer[i];
                // Skips the camera's own collider.
                if (col == _dummySphere)
                    continue;

                // The dummy sphere's shape is tested as if placed at the current position.
                if (Physics.ComputePenetration(
                        _dummySphere,
                        position,
                        Quaternion.identity,
                        col,
                        col.transform.position,
                        col.transform.rotation,
                        out Vector3 direction,
                        out float distance
                    ))
                {
                    // A penetration of 0.1 moves the camera 0.115 along the separation direction.
                    position += direction * (distance + SKIN_WIDTH);
                }
            }

            return position;
        }

        /// <summary>
        /// Sweeps the sphere along the displacement; on each hit it advances to just short of
        /// contact and redirects the unused part along the surface.
        /// </summary>
        private Vector3 CollideAndSlide(Vector3 position, Vector3 displacement)
        {
            Vector3 remainingDisplacement = displacement;
            Vector3 currentNormal = Vector3.zero;

            for (int bounce = 0; bounce < MAX_SLIDE_BOUNCES; bounce++)
            {
                float distance = remainingDisplacement.magnitude;
                // Stops once nearly nothing is left to move.
                if (distance < 0.0001f)
                {
                    break;
                }

                Vector3 direction = remainingDisplacement / distance;

                // The cast reaches skin further than the move so surfaces just beyond reach still
                // stop the camera with a gap.
                if (Physics.SphereCast(
                        position,
                        _cameraRadius,
                        direction,
                        out RaycastHit hit,
                        distance + SKIN_WIDTH,
                        _obstacleMask,
                        QueryTriggerInteraction.Ignore
                    ))
                {
                    // A hit at 0.5 gives 0.485; a hit closer than the skin gives 0.
                    float safeDistance = Mathf.Max(0f, hit.distance - SKIN_WIDTH);
                    position += direction * safeDistance;

                    // With distance 1 and safe distance 0.485, 0.515 of the remaining move is
                    // left.
                    float consumedShare = safeDistance / distance;
                    Vector3 leftoverDisplacement = remainingDisplacement * (1f - consumedShare);

                    if (bounce == 0)
                    {
                        // First hit: the leftover is projected onto the surface plane to slide
                        // along it.
                        remainingDisplacement = Vector3.ProjectOnPlane(leftoverDisplacement, hit.normal);
                        currentNormal = hit.normal;
                    }
                    else if (bounce == 1)
                    {
                        // Second hit: movement follows the crease between the two surfaces, the
                        // cross product of their normals.
                        Vector3 slideDir = Vector3.Cross(currentNormal, hit.normal).normalized;
                        remainingDisplacement = slideDir * Vector3.Dot(leftoverDisplacement, slideDir);
                    }
                    else
                    {
                        // A third hit ends the move where it stands.
                        break;
                    }
                }
                else
                {
                    // Nothing in the way, so the whole remaining move is applied.
                    position += remainingDisplacement;
                    break;
                }
            }

            return position;
        }

        /// <summary>
        /// Reuses an existing sphere collider on the camera or adds one, then sets it as a trigger
        /// of the camera radius.
        /// </summary>
        private void EnsureDummySphere(Transform camTransform)
        {
            if (_dummySphere != null) 
                return;
            
            _dummySphere = camTransform.GetComponent<SphereCollider>();
            
            if (_dummySphere == null)
            {
                _dummySphere = camTransform.gameObject.AddComponent<SphereCollider>();
            }
            
            _dummySphere.radius = _cameraRadius;
            _dummySphere.isTrigger = true;
        }
    }
}
