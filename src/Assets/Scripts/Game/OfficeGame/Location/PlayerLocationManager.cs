/*
 * Loads the player's starting location scene additively and places the character motor at a stored
 * pose when constructed; the pose data is built in place with fixed values.
 */
using Code.Infrastructure.SceneLoader;
using KinematicCharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Code.Game.OfficeGame.Location
{
    public enum LocationIDs
    {
        TestMiniOffice = 1,
        TestOffice = 2
    }
    
    public struct PlayerLastPositionData
    {
        public Vector3 Position;
        public Quaternion Rotation;
        public LocationIDs LocationID;
    }
    
    public class PlayerLocationManager
    {
        private ISceneLoader _sceneLoader;
        
        public PlayerLocationManager(ISceneLoader sceneLoader, KinematicCharacterMotor kinematicCharacterMotor)
        {
            _sceneLoader = sceneLoader;
            
            PlayerLastPositionData lastPositionData = new PlayerLastPositionData()
            {
                Position = Vector3.zero,
                Rotation = Quaternion.identity,
                LocationID = LocationIDs.TestOffice
            };
            
            // The cast relies on LocationIDs values matching SceneId values (TestOffice = 2 loads
            // SceneId 2); the load is not awaited, so the motor is positioned before the scene
            // finishes loading.
            _sceneLoader.LoadSceneAsync((SceneId)lastPositionData.LocationID, LoadSceneMode.Additive);
            kinematicCharacterMotor.SetPositionAndRotation(lastPositionData.Position, lastPositionData.Rotation);
        }
    }
}
