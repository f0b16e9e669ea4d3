/*
 * Loads and unloads audio clips per partition and exposes references indexed first by partition,
 * then by integer clip id.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace Code.Infrastructure.Audio
{
    public interface IAudioFactory
    {
        void UnloadAudioClips(AudioPartition groupPartition);
        UniTask LoadAudioClips(AudioPartition groupPartition);
        Dictionary<AudioPartition, Dictionary<int, AudioReference>> ReferenceDictionary { get; }
    }
}
