/*
 * Hands out AudioSources by type, reusing a disabled source of the same type before instantiating
 * one from the loaded settings. Being disabled marks a source as free, so every source ever made
 * stays in the dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using Code.Infrastructure.Configs;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Code.Infrastructure.Audio
{
    public class AudioSourcePool : IAudioSourcePool, IAudioSourcePoolInitializer
    {
        private Dictionary<AudioSource, AudioSourceType> _sources = new();
        private AudioSourcePoolSettings _settings;

        public async UniTask LoadConfigs() =>
            _settings = await Addressables.LoadAssetAsync<AudioSourcePoolSettings>(new ConfigLocator().TryGetConfigAssetReference<AudioSourcePoolSettings>());

        public AudioSource GetSource(AudioSourceType sourceType)
        {
            // Full3D uses the 3D prefab and every other type uses the no-blend prefab; a source is
            // never reused across types.
            AudioSource source = _sources.Keys.FirstOrDefault(x => !x.enabled && _sources[x] == sourceType)
                ?? Object.Instantiate(sourceType == AudioSourceType.Full3D ? _settings.full3DSource : _settings.noBlendSource).GetComponent<AudioSource>();
            _sources[source] = sourceType;
            source.enabled = true;
            return source;
        }

        public void ReleaseSource(AudioSource source)
        {
            // Disabling returns the source to the pool, so GetSource can reuse it.
            source.Stop();
            source.enabled = false;
        }
    }
}
