/*
 * Contract for loading and unloading scenes by SceneId; a load can add bindings to the new scene's
 * container through additionalInjection.
 */
using System;
using Cysharp.Threading.Tasks;
using Reflex.Core;
using UnityEngine.SceneManagement;

namespace Code.Infrastructure.SceneLoader
{
    public interface ISceneLoader
    {
        UniTask LoadSceneAsync(SceneId sceneId, LoadSceneMode mode, bool setActive = false, Action<Scene, ContainerBuilder> additionalInjection = null);
        UniTask UnloadSceneAsync(SceneId sceneId);
    }

    /// <summary>
    /// SceneLoader uses each member's name as the scene name, so the names must match scenes in the
    /// build.
    /// </summary>
    public enum SceneId
    {
        Testing,
        TestMiniOffice,
        TestOffice,
        FirstTestingSegment,
        SecondTestingSegment
    }
}
