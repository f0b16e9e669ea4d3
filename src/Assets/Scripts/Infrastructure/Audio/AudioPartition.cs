/*
 * Partitions by which audio clips are grouped, loaded and unloaded.
 */
namespace Code.Infrastructure.Audio
{
    public enum AudioPartition
    {
        Music,
        UI,
        SFX
    }
}
