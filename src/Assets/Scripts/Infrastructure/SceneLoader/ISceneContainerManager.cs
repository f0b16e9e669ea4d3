/*
 * Exposes per-scene dependency containers keyed by SceneId, in a dictionary whose changes can be
 * observed.
 */
using ObservableCollections;
using Reflex.Core;

namespace Code.Infrastructure.SceneLoader
{
    public interface ISceneContainerManager
    {
        ObservableDictionary<SceneId, Container> ScenesContainers { get; }
    }
}
