/*
 * Pool that hands out audio sources by type and takes released ones back.
 */
using UnityEngine;

namespace Code.Infrastructure.Audio
{
    public interface IAudioSourcePool
    {
        AudioSource GetSource(AudioSourceType sourceType);
        void ReleaseSource(AudioSource source);
    }
}
