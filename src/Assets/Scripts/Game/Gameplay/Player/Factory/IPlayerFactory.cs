/*
 * Declares an asynchronous step that creates the player object and a separate step that injects
 * dependencies from a container.
 */
using Cysharp.Threading.Tasks;
using Reflex.Core;
using UnityEngine;

namespace Code.Game.Gameplay.Player.Factory
{
    public interface IPlayerFactory
    {
        UniTask<GameObject> CreatePlayer();
        
        void InjectPlayer(Container container);
    }
}
