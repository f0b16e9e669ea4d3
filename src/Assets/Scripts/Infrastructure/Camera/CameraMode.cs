/*
 * Camera modes keying camera states; BattleMode selects the battle camera state.
 */
using Code.Infrastructure.Generators;

namespace Code.Infrastructure.Camera
{
    public enum CameraMode
    {
        None,
        OpenMovement,
        BattleMode
    }
}
