/*
 * Drives the open-movement testing level. On a fresh entry it creates the player from a loaded
 * factory config and loads the testing scene plus two segment scenes, handing the player's
 * components to the scene container. It then waits until that container is published and places
 * the player at the level's spawn point. Switching to and from BattleState skips loading and
 * unloading, so the battle runs in the same level; any other exit unloads all three scenes.
 */
using Code.Game.Cleaning.Player;
using Code.Game.Gameplay.Player;
using Code.Game.Gameplay.Player.Factory;
using Code.Infrastructure.App;
using Code.Infrastructure.Camera;
using Code.Infrastructure.Generators;
using Code.Infrastructure.Input;
using Code.Infrastructure.SceneLoader;
using Code.Infrastructure.StateMachine;
using Code.Infrastructure.Utils;
using Code.OfficeGame.BattleMode.Actions;
using Code.OfficeGame.BattleMode.Actions.Player;
using Code.OfficeGame.Player;
using Cysharp.Threading.Tasks;
using KinematicCharacterController;
using ObservableCollections;
using R3;
using Reflex.Core;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace Code.Game.TestingLevel
{
    [State(typeof(AppStates), typeof(AppStateMachineContext), ManualInherit = false)]
    public partial class TestingState : BaseState<AppStates, AppStateMachineContext>
    {
        public TestingState(AppStateMachineContext context) : base(context)
        {
        }

        public override AppStates MyState => AppStates.Testing;

        public override async UniTask EnterState()
        {
            Cursor.lockState = CursorLockMode.Locked;

            Context.InputService.EnableMap(ActionMappings.Debug);
            Context.InputService.BindActionPerformed(ActionMappings.Debug, (int)DebugActions.ToggleBattleMode, ToggleBattleMode);
            
            Context.InputService.EnableMap(ActionMappings.OpenMovement);
            await Context.Camera.SwitchState(CameraMode.OpenMovement);

            // When returning from BattleState the level and player are still loaded, so only input
            // and camera are restored.
            if (Context.StateMachine.CurrentState == AppStates.BattleState) 
                return;

            Context.AudioService.SetAudioListener(Context.Camera.Camera.GetComponent<AudioListener>());
            
            // Subscribed before any scene load starts so the installer's Add of the Testing
            // container cannot be missed; Take(1) completes the wait on the first matching add.
            UniTask waitForContainer = Context.SceneContainerManager.ScenesContainers
                .ObserveDictionaryAdd()
                .Where(x => x.Key == SceneId.Testing)
                .Take(1)
                .WaitAsync()
                .AsUniTask();

            SingleConfig<PlayerFactorySettings> factoryConfig = new SingleConfig<PlayerFactorySettings>();
            await factoryConfig.LoadConfig();
            IPlayerFactory factory = new PlayerFactory(factoryConfig);
            
            GameObject player = await factory.CreatePlayer();
            
            KinematicCharacterMotor playerKinematicCharacterMotor = player.GetComponent<KinematicCharacterMotor>();
            PlayerMovementController playerMovementController = player.GetComponent<PlayerMovementController>();
            PlayerControlsProvider playerControlsProvider = player.GetComponent<PlayerControlsProvider>();
            PlayerAnimator playerAnimator = player.GetComponent<PlayerAnimator>();
            PlayerTimelineActor playerTimelineActor = player.GetComponent<PlayerTimelineActor>();

            // The player stays frozen while scenes load and is released only after being moved to
            // the spawn point.
            playerMovementController.Freeze = true;
            
            await UniTask.WhenAll(
                Context.SceneLoader.LoadSceneAsync(SceneId.Testing, LoadSceneMode.Single, true, additionalInjection: (scene, builder) =>
                {
                    builder.RegisterValue(factoryConfig);
                    builder.RegisterValue(factory, contractTypes: new[] { typeof(IPlayerFactory) });
                    
                    builder.RegisterValue(playerKinematicCharacterMotor);
                    builder.RegisterValue(playerMovementController);
                    builder.RegisterValue(playerControlsProvider);
                    builder.RegisterValue(playerAnimator);
                    builder.RegisterValue(playerTimelineActor);
                }),
                Context.SceneLoader.LoadSceneAsync(SceneId.FirstTestingSegment, LoadSceneMode.Additive),
                Context.SceneLoader.LoadSceneAsync(SceneId.SecondTestingSegment, LoadSceneMode.Additive),
                waitForContainer);
            
            // The WhenAll above includes waitForContainer, so the Testing entry exists by now; the
            // spawn pose comes from TestingLevelData registered by the installer.
            Container container = Context.SceneContainerManager.ScenesContainers[SceneId.Testing];
            container.Resolve<KinematicCharacterMotor>().SetPositionAndRotation(
                container.Resolve<TestingLevelData>().playerSpawnPoint.position, 
                container.Resolve<TestingLevelData>().playerSpawnPoint.rotation);
            
            playerMovementController.Freeze = false;
        }

        private void ToggleBattleMode(InputAction.CallbackContext obj)
        {
            // Fire-and-forget switch; ExitState keeps the scenes loaded for that target.
            Context.StateMachine.SwitchState(AppStates.BattleState).Forget();
        }

        public override async UniTask ExitState()
        {
            Context.InputService.DisableMap(ActionMappings.Debug);
            Context.InputService.UnbindActionPerformed(ActionMappings.Debug, (int)DebugActions.ToggleBattleMode, ToggleBattleMode);

            Context.InputService.DisableMap(ActionMappings.OpenMovement);
            
            // Leaving for BattleState keeps all three scenes loaded because battle mode reuses the
            // testing scene container and the player.
            if(Context.StateMachine.NextState == AppStates.BattleState)
                return;
            
            // Scenes are unloaded one after another, each awaited before the next.
            await Context.SceneLoader.UnloadSceneAsync(SceneId.Testing);
            await Context.SceneLoader.UnloadSceneAsync(SceneId.FirstTestingSegment);
            await Context.SceneLoader.UnloadSceneAsync(SceneId.SecondTestingSegment);
        }
    }
}
