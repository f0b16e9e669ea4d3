/*
 * Prefab entity that logs its serialized text to the console when interacted with.
 */
using TinyGoose.Tremble;
using UnityEngine;

namespace Code.Game.OfficeGame.Entities
{
    [PrefabEntity]
    public class TestInteractableEntity : InteractableEntity
    {
        [SerializeField] private string testText = "Interaction";
        
        public override void Interact()
        {
            Debug.Log(testText);
        }
    }
}
