/*
 * Actions of the OpenMovement input map, cast to int when binding.
 */
namespace Code.Infrastructure.Input
{
    public enum OpenMovementActions
    {
        Movement,
        Watchment
    }
}
