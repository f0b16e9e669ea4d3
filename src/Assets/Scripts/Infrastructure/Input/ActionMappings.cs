/*
 * Input action maps; BattleMode holds the camera movement and look actions.
 */
using Code.Infrastructure.Generators;

namespace Code.Infrastructure.Input
{
    public enum ActionMappings
    {
        Debug,
        OpenMovement,
        BattleMode
    }
}
