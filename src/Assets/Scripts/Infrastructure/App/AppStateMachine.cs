/*
 * Top-level state machine keyed by AppStates. Its context bundles the shared services that app
 * states read, plus the machine itself.
 */
using Code.Infrastructure.Audio;
using Code.Infrastructure.Camera;
using Code.Infrastructure.Input;
using Code.Infrastructure.SceneLoader;
using Code.Infrastructure.StateMachine;

namespace Code.Infrastructure.App
{
    public class AppStateMachine : BaseStateMachine<AppStates, AppStateMachineContext>
    {
        public AppStateMachine(AppStateMachineContext context) : base(context) { }
    }

    public class AppStateMachineContext
    {
        public InputService InputService;
        public ISceneLoader SceneLoader;
        public ISceneContainerManager SceneContainerManager;
        public CameraStateMachine Camera;
        public IAudioService AudioService;
        /// <summary>
        /// States receive this context before this field is assigned, but they see the value later
        /// because the context object is shared.
        /// </summary>
        public AppStateMachine StateMachine;
    }
}
