/*
 * Config asset holding the prefab that PlayerFactory clones for the player.
 */
using UnityEngine;

namespace Code.Game.Gameplay.Player.Factory
{
    public class PlayerFactorySettings : ScriptableObject
    {
        public GameObject playerPrefab;
    }
}
