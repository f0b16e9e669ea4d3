/*
 * Plays clips on pooled sources or on sources the caller supplies, and fades mixer parameters
 * across frames. Play chooses a clip by listener distance, routes the source to a mixer group,
 * then polls once per frame until a one-shot stops or a looped track's token is cancelled, and
 * finally returns pooled sources. Looped tracks are tracked per partition and id, so starting a
 * new one under the same key cancels the old one. LoadMixerAsset must finish before any play or
 * fade, and SetAudioListener must be called before a LOD play.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Code.Infrastructure.Configs;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Audio;

namespace Code.Infrastructure.Audio
{
    public class AudioService : IAudioService, IAudioServiceInitializer
    {
        private IAudioFactory _audioFactory;
        private IAudioSourcePool _audioSourcePool;
        /// <summary>
        /// Maps a partition and id to the token that keeps that looped track playing.
        /// </summary>
        private Dictionary<(AudioPartition, int), CancellationTokenSource> _music = new();
        private AudioMixer _audioMixer;
        private AudioListener _audioListener;

        public AudioService(IAudioFactory audioFactory, IAudioSourcePool audioSourcePool)
        {
            _audioFactory = audioFactory;
            _audioSourcePool = audioSourcePool;
        }

        public async UniTask LoadMixerAsset() => _audioMixer = await Addressables.LoadAssetAsync<AudioMixer>(new ConfigLocator().TryGetConfigAssetReference<AudioMixer>());

        public void SetAudioListener(AudioListener listener) => _audioListener = listener;

        public UniTaskVoid PlayOneShot(AudioPartition partition, int id, AudioGroupType group, Vector3 position, AudioSourceType type, AudioSource source, bool isLOD) => Play(partition, id, group, position, type, source, isLOD, null);

        public UniTaskVoid PlayOneShot(AudioPartition partition, int id, AudioGroupType group, Transform parent, AudioSourceType type, AudioSource source) => Play(partition, id, group, parent.position, type, source, false, null);

        public UniTaskVoid PlayRepeatedly(AudioPartition partition, int id, AudioGroupType group, Vector3 position, AudioSourceType type, AudioSource source, CancellationTokenSource cts)
        {
            // The previous token is cancelled unless the caller passes the same one again. A null
            // token is replaced by a fresh one, which is stored under the key.
            if (_music.Remove((partition, id), out var playing) && playing != cts)
                playing.Cancel();
            return Play(partition, id, group, position, type, source, false, _music[(partition, id)] = cts ?? new CancellationTokenSource());
        }

        public UniTaskVoid PlayRepeatedly(AudioPartition partition, int id, AudioGroupType group, Transform parent, AudioSourceType type, AudioSource source, CancellationTokenSource cts) => PlayRepeatedly(partition, id, group, parent.position, type, source, cts);

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException if no track was started under this
        /// key.
        /// </summary>
        public void CancelMusic(AudioPartition partition, int id) => _music[(partition, id)].Cancel();

        public void ReleaseCancellationSource(AudioPartition partition, int id)
        {
            _music[(partition, id)].Dispose();
            _music.Remove((partition, id));
        }

        public async UniTask ApplyParameter(string name, float value, float time, Action callback, CancellationTokenSource cts)
        {
            _audioMixer.GetFloat(name, out float start);
            // A time of zero skips the loop and sets the target value at once. A cancelled fade
            // returns partway and skips the callback.
            for (float elapsed = 0f; elapsed < time; elapsed += Time.deltaTime)
            {
                _audioMixer.SetFloat(name, Mathf.Lerp(start, value, elapsed / time));
                await UniTask.Yield();
                if (cts?.IsCancellationRequested == true)
                    return;
            }

            _audioMixer.SetFloat(name, value);
            callback?.Invoke();
        }

        /// <summary>
        /// Converts linear volume to decibels as 20·log10: 1 gives 0 dB, 0.1 gives -20 dB, and 0 is
        /// clamped to 0.0001, which gives -80 dB.
        /// </summary>
        public UniTask ChangeGroupVolume(AudioGroupType group, float value, float time, Action callback, CancellationTokenSource cts) => ApplyParameter(group + "Volume", Mathf.Log10(Mathf.Max(value, 0.0001f)) * 20f, time, callback, cts);

        private async UniTaskVoid Play(AudioPartition partition, int id, AudioGroupType group, Vector3 position, AudioSourceType type, AudioSource given, bool isLOD, CancellationTokenSource music)
        {
            var reference = _audioFactory.ReferenceDictionary[partition][id];
            // The level is the distance divided by lodStep and floored, then clamped to Far. For
            // example, with a step of 10 a listener 25 units away gives level 2.
            var level = isLOD ? (int)(Vector3.Distance(_audioListener.transform.position, position) / reference.lodStep) : 0;
            var source = given ?? _audioSourcePool.GetSource(type);
            source.transform.position = position;
            source.outputAudioMixerGroup = _audioMixer.FindMatchingGroups(group.ToString())[0];
            source.clip = reference.GetClip((AudioLODLevel)Mathf.Min(level, (int)AudioLODLevel.Far));
            source.loop = music != null;
            source.Play();
            // A one-shot waits for its source to stop. Looped music waits for its token only,
            // whatever the source is doing.
            while (music == null ? source.isPlaying : !music.IsCancellationRequested)
                await UniTask.Yield();

            source.Stop();
            // Only pooled sources go back to the pool; a caller's source stays with the caller.
            if (given == null)
                _audioSourcePool.ReleaseSource(source);
        }
    }
}
