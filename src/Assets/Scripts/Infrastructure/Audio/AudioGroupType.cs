/*
 * Audio mixer group kinds, tagged with the AudioMixerEnum attribute.
 */
using Code.Infrastructure.Generators;

namespace Code.Infrastructure.Audio
{
    [AudioMixerEnum]
    public enum AudioGroupType
    {
        Master,
        SFX,
        Music,
        UIFX
    }
}
