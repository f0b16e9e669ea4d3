/*
 * Audio source kinds requested from the source pool: Full3D or NoBlend.
 */
namespace Code.Infrastructure.Audio
{
    public enum AudioSourceType
    {
        Full3D,
        NoBlend
    }
}
