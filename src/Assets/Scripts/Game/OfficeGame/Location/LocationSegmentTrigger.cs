/*
 * Links a trigger object to its location segment and holds nothing else.
 */
using UnityEngine;

namespace Code.Game.OfficeGame.Location
{
    public class LocationSegmentTrigger : MonoBehaviour
    {
        public LocationSegment segment;
    }
}
