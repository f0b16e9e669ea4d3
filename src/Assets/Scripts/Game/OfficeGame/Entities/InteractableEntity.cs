/*
 * Base component for scene objects that respond to an Interact call.
 */
using UnityEngine;

namespace Code.Game.OfficeGame.Entities
{
    public abstract class InteractableEntity : MonoBehaviour
    {
        public abstract void Interact();
    }
}
