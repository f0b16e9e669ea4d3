/*
 * Tracks which location segment the player's collider is in by reacting to trigger overlaps with
 * LocationSegmentTrigger objects, keeping the current segment and the one before it.
 */
using Code.Infrastructure.Camera;
using Reflex.Attributes;
using UnityEngine;

namespace Code.Game.OfficeGame.Location
{
    public class PlayerLocationChecker : MonoBehaviour
    {
        [Inject] private CameraStateMachine _cameraStateMachine;
        
        private LocationSegment _currentSegment;
        private LocationSegment _previousSegment;

        private void OnTriggerEnter(Collider other)
        {
            if(!other.TryGetComponent(out LocationSegmentTrigger segment))
                return;
            
            Debug.Log("Entered " + segment.segment.locationID);
            
            _previousSegment = _currentSegment;
            _currentSegment = segment.segment;
        }

        private void OnTriggerExit(Collider other)
        {
            if(!other.TryGetComponent(out LocationSegmentTrigger segment))
                return;
            
            Debug.Log("Exited " + segment.segment.locationID);

            // Exits from a non-current segment are ignored; leaving the current one swaps back: in
            // A, entering B gives current B, previous A, then exiting B gives current A.
            if (_currentSegment != segment.segment)
                return;
            
            (_previousSegment, _currentSegment) = (_currentSegment, _previousSegment);
        }
    }
}
