/*
 * Keeps each scene's Reflex container by SceneId in a dictionary that others can watch for
 * additions.
 */
using ObservableCollections;
using Reflex.Core;

namespace Code.Infrastructure.SceneLoader
{
    public class SceneContainerManager : ISceneContainerManager
    {
        public ObservableDictionary<SceneId, Container> ScenesContainers { get; } = new();
    }
}
