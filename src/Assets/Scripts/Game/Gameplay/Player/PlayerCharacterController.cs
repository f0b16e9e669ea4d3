/*
 * Plain data types for character control: player input pairs two movement axes with a camera
 * rotation, and AI input carries a move vector and look rotation. Two enums name orientation
 * choices.
 */
using System.Runtime.InteropServices;
using Code.Infrastructure.Utils;
using KinematicCharacterController;
using UnityEngine;

namespace Code.Game.Gameplay.Player
{
    public struct PlayerCharacterInputs
    {
        public float MoveAxisForward;
        public float MoveAxisRight;
        public Quaternion CameraRotation;
    }
    
    public enum OrientationMethod
    {
        TowardsCamera,
        TowardsMovement,
    }
    
    public enum BonusOrientationMethod
    {
        None,
        TowardsGravity,
        TowardsGroundSlopeAndGravity,
    }

    /// <summary>
    /// Sequential layout keeps the two fields in their declared order in memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AICharacterInputs
    {
        public Vector3 MoveVector;
        public Quaternion Look;
    }
}
