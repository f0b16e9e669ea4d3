/*
 * Loads scenes by name and prepares their Reflex containers. Before the load finishes, it
 * pre-installs the scene with the project container as parent plus the caller's extra bindings.
 * Once loading completes, it can make the scene active.
 */
using System;
using Cysharp.Threading.Tasks;
using Reflex.Core;
using UnityEngine.SceneManagement;

namespace Code.Infrastructure.SceneLoader
{
    public class SceneLoader : ISceneLoader
    {
        private Container _projectContainer;

        public SceneLoader(Container projectContainer)
        {
            _projectContainer = projectContainer;
        }

        /// <summary>
        /// Defaults come only from ISceneLoader, so callers that use the class type must pass all
        /// four arguments.
        /// </summary>
        public async UniTask LoadSceneAsync(SceneId sceneId, LoadSceneMode mode, bool setActive, Action<Scene, ContainerBuilder> additionalInjection)
        {
            var operation = SceneManager.LoadSceneAsync(sceneId.ToString(), mode);
            var scene = SceneManager.GetSceneByName(sceneId.ToString());
            // Registered after the load starts but before it is awaited, so the installer is in
            // place before the scene finishes loading.
            ReflexSceneManager.PreInstallScene(scene, builder =>
            {
                builder.SetParent(_projectContainer);
                additionalInjection?.Invoke(scene, builder);
            });

            await operation;
            // Done after the await, because a scene can be made active only once it has loaded.
            if (setActive)
                SceneManager.SetActiveScene(scene);
        }

        public async UniTask UnloadSceneAsync(SceneId sceneId) => await SceneManager.UnloadSceneAsync(sceneId.ToString());
    }
}
