/*
 * Marks a scene object with the location it belongs to.
 */
using UnityEngine;

namespace Code.Game.OfficeGame.Location
{
    public class LocationSegment : MonoBehaviour
    {
        public LocationIDs locationID;
    }
}
