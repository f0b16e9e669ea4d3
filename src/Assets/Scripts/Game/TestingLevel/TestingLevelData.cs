/*
 * Serializable level data holding the transform where the player spawns.
 */
using Reflex.Attributes;
using UnityEngine;

namespace Code.Game.TestingLevel
{
    [System.Serializable]
    public struct TestingLevelData
    {
        public Transform playerSpawnPoint;
    }
}
