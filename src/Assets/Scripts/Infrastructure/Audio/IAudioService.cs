/*
 * Playback and mixing API in which clips are addressed by partition and integer id and routed to a
 * mixer group, either at a world position or under a parent transform. One-shot and repeated
 * playback return UniTaskVoid, so callers do not await them. Repeated playback accepts a
 * cancellation source, and music is cancelled or its source released by the same partition and id.
 * Effect parameter and group volume changes take a duration, an optional completion callback and
 * an optional cancellation source.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Code.Infrastructure.Audio
{
    public interface IAudioService
    {
        UniTaskVoid PlayOneShot(AudioPartition groupPartition, int id, AudioGroupType audioGroupType, Vector3 position = default, AudioSourceType sourceType = AudioSourceType.NoBlend, AudioSource audioSource = null, bool isLOD = false);
        UniTaskVoid PlayRepeatedly(AudioPartition groupPartition, int id, AudioGroupType audioGroupType, Vector3 position = default, AudioSourceType sourceType = AudioSourceType.NoBlend, AudioSource audioSource = null, CancellationTokenSource cancellationTokenSource = null);
        void CancelMusic(AudioPartition groupPartition, int id);
        void ReleaseCancellationSource(AudioPartition groupPartition, int id);
        UniTask ApplyParameter(string effectName, float value, float time, Action callback = null, CancellationTokenSource cts = null);
        UniTask ChangeGroupVolume(AudioGroupType groupType, float value, float time, Action callback = null, CancellationTokenSource cts = null);
        void SetAudioListener(AudioListener listener);
        UniTaskVoid PlayRepeatedly(AudioPartition groupPartition, int id, AudioGroupType audioGroupType, Transform parent, AudioSourceType sourceType = AudioSourceType.NoBlend, AudioSource audioSource = null, CancellationTokenSource cancellationTokenSource = null);
        UniTaskVoid PlayOneShot(AudioPartition groupPartition, int id, AudioGroupType audioGroupType, Transform parent, AudioSourceType sourceType = AudioSourceType.NoBlend, AudioSource audioSource = null);
    }
}
