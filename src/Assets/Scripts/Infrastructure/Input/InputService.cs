/*
 * Builds one action map for each ActionMappings value. Each map is filled from an enum named
 * "{mapping}Actions" in the same namespace, which is found by reflection. The int action used by
 * the bind methods is the action's position in that enum's name list, and Enum.GetNames sorts that
 * list by value. Maps start disabled until EnableMap is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem;

namespace Code.Infrastructure.Input
{
    public class InputService
    {
        private Dictionary<ActionMappings, InputActionMap> _maps = new();

        public InputService()
        {
            foreach (ActionMappings mapping in Enum.GetValues(typeof(ActionMappings)))
            {
                _maps[mapping] = new InputActionMap(mapping.ToString());
                // Every mapping needs a matching enum, for example OpenMovementActions. Without
                // one, GetType returns null and Enum.GetNames throws.
                foreach (string action in Enum.GetNames(GetType().Assembly.GetType($"{GetType().Namespace}.{mapping}Actions")))
                    _maps[mapping].AddAction(action, binding: action switch { "Movement" => "<Gamepad>/leftStick", "Watchment" => "<Mouse>/delta", _ => "<Keyboard>/tab" });
            }
        }

        public void EnableMap(ActionMappings map) => _maps[map].Enable();

        public void DisableMap(ActionMappings map) => _maps[map].Disable();

        public void BindActionPerformed(ActionMappings map, int action, Action<InputAction.CallbackContext> callback) => _maps[map].actions[action].performed += callback;

        public void UnbindActionPerformed(ActionMappings map, int action, Action<InputAction.CallbackContext> callback) => _maps[map].actions[action].performed -= callback;

        public void BindActionCancelled(ActionMappings map, int action, Action<InputAction.CallbackContext> callback) => _maps[map].actions[action].canceled += callback;

        public void UnbindActionCancelled(ActionMappings map, int action, Action<InputAction.CallbackContext> callback) => _maps[map].actions[action].canceled -= callback;
    }
}
