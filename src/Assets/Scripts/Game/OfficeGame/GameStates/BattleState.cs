/*
 * Runs battle mode on top of the already loaded testing level. Entering from Testing switches
 * physics and the kinematic character system to manual stepping, disables the player's animator
 * and controls, moves the camera to battle mode and starts the battle timeline loop with the
 * player's timeline actor. Leaving for Testing cancels that loop and restores automatic physics
 * and player control. Both directions share one debug input action that flips between the two
 * states.
 */
using System.Collections.Generic;
using System.Threading;
using Code.Game.Cleaning.Player;
using Code.Infrastructure.App;
using Code.Infrastructure.Camera;
using Code.Infrastructure.Generators;
using Code.Infrastructure.Input;
using Code.Infrastructure.SceneLoader;
using Code.Infrastructure.StateMachine;
using Code.Infrastructure.StateMachine.GameLoopInJob;
using Code.OfficeGame.BattleMode.Actions;
using Code.OfficeGame.BattleMode.Actions.Player;
using Code.OfficeGame.BattleMode.Timeline;
using Code.OfficeGame.Player;
using Cysharp.Threading.Tasks;
using KinematicCharacterController;
using Reflex.Core;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Code.Game.OfficeGame.GameStates
{
    [State(typeof(AppStates), typeof(AppStateMachineContext), ManualInherit = false)]
    public partial class BattleState : BaseState<AppStates, AppStateMachineContext>
    {
        /// <summary>
        /// One timeline instance lives as long as the state and is reused by every entry; only the
        /// token source is replaced.
        /// </summary>
        private BattleTimeline _battleTimeline = new BattleTimeline();
        /// <summary>
        /// Cancelled and disposed in ExitState when leaving for Testing, and recreated on the next
        /// entry from Testing, so each battle run gets a fresh token.
        /// </summary>
        private CancellationTokenSource _battleTokenSource = new CancellationTokenSource();
        
        public BattleState(AppStateMachineContext context) : base(context)
        {
        }

        public override AppStates MyState => AppStates.BattleState;
        
        public override async UniTask EnterState()
        {
            Context.InputService.EnableMap(ActionMappings.Debug);
            // Unbound in ExitState with the same method group, so the handler comes off again; the
            // action switches back to Testing.
            Context.InputService.BindActionPerformed(ActionMappings.Debug, (int)DebugActions.ToggleBattleMode, ToggleBattleMode);
            
            Context.InputService.EnableMap(ActionMappings.BattleMode);
            // Indexing throws KeyNotFoundException if the testing scene's container is not
            // registered; TestingLevelSceneInstaller adds it after that scene's container is
            // built.
            Container container = Context.SceneContainerManager.ScenesContainers[SceneId.Testing];

            // The setup below runs only when Testing is the current state at entry, matching the
            // branch in ExitState that undoes it.
            if (Context.StateMachine.CurrentState == AppStates.Testing)
            {
                _battleTokenSource = new CancellationTokenSource();
                
                // In Script mode Unity no longer steps physics in FixedUpdate, and with
                // AutoSimulation off the character motors are not moved automatically, so both
                // advance only when stepped explicitly; ExitState restores both settings.
                Physics.simulationMode = SimulationMode.Script;
        
                KinematicCharacterSystem.EnsureCreation();
                KinematicCharacterSystem.Settings.AutoSimulation = false;
                KinematicCharacterSystem.Settings.Interpolate = false;
            
                // With the animator and controls provider off, animation and input no longer drive
                // the player during battle mode.
                TogglePlayerBattleMode(container, false);
                
                await Context.Camera.SwitchState(CameraMode.BattleMode);
            }
            
            // The player's timeline actor, resolved from the testing scene container, is the only
            // participant handed to the loop.
            List<EntityTimelineActor> entities = new List<EntityTimelineActor>
            {
                container.Resolve<PlayerTimelineActor>()
            };

            // Fire-and-forget: EnterState returns right after starting the loop, which receives
            // the token that ExitState cancels.
            _battleTimeline.RunBattleLoopAsync(entities, _battleTokenSource.Token).Forget();
        }
        
        /// <summary>
        /// Enables or disables the player's animator and controls provider, both resolved from the
        /// given container, where TestingState registered them.
        /// </summary>
        private void TogglePlayerBattleMode(Container container, bool enabled)
        {
            PlayerAnimator playerAnimator = container.Resolve<PlayerAnimator>();
            playerAnimator.Animator.enabled = enabled;

            PlayerControlsProvider playerControlsProvider = container.Resolve<PlayerControlsProvider>();
            playerControlsProvider.enabled = enabled;
        }

        private void ToggleBattleMode(InputAction.CallbackContext obj)
        {
            // Fire-and-forget switch back to Testing; ExitState then undoes the battle setup.
            Context.StateMachine.SwitchState(AppStates.Testing).Forget();
        }

        public override async UniTask ExitState()
        {
            if (Context.StateMachine.NextState == AppStates.Testing)
            {
                // Cancels the token handed to the battle loop, then disposes the source;
                // EnterState creates a new one on the next entry from Testing.
                _battleTokenSource.Cancel();
                _battleTokenSource.Dispose();
                
                Physics.simulationMode = SimulationMode.FixedUpdate;
                KinematicCharacterSystem.Settings.AutoSimulation = true;
                KinematicCharacterSystem.Settings.Interpolate = true;
                
                Container container = Context.SceneContainerManager.ScenesContainers[SceneId.Testing];
                TogglePlayerBattleMode(container, true);
            }
            
            // Input maps and the debug binding are released on every exit, whatever the next
            // state.
            Context.InputService.DisableMap(ActionMappings.Debug);
            Context.InputService.UnbindActionPerformed(ActionMappings.Debug, (int)DebugActions.ToggleBattleMode, ToggleBattleMode);
            
            Context.InputService.DisableMap(ActionMappings.BattleMode);
        }
    }
}
