/*
 * Spawns the player in two steps. CreatePlayer clones the prefab from the settings and keeps the
 * clone. InjectPlayer then injects that clone from a Reflex container and activates it, so it must
 * come after CreatePlayer.
 */
using Code.Infrastructure.Utils;
using Cysharp.Threading.Tasks;
using Reflex.Core;
using Reflex.Injectors;
using UnityEngine;

namespace Code.Game.Gameplay.Player.Factory
{
    public class PlayerFactory : IPlayerFactory
    {
        private SingleConfig<PlayerFactorySettings> _settings;
        private GameObject _player;

        public PlayerFactory(SingleConfig<PlayerFactorySettings> settings)
        {
            _settings = settings;
        }

        public UniTask<GameObject> CreatePlayer()
        {
            // Config stays null until LoadConfig has been awaited on this SingleConfig.
            _player = Object.Instantiate(_settings.Config.playerPrefab);
            return UniTask.FromResult(_player);
        }

        public void InjectPlayer(Container container)
        {
            GameObjectInjector.InjectRecursive(_player, container);
            // If the prefab is saved inactive, the clone stays inactive until this call, so its
            // Awake and Start run only after injection.
            _player.SetActive(true);
        }
    }
}
