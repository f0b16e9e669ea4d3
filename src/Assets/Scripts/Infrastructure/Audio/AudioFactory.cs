/*
 * Loads every AudioConfig once. On request, it indexes one partition's references by their list
 * position; unloading drops that index.
 */
using System.Collections.Generic;
using System.Linq;
using Code.Infrastructure.Configs;
using Cysharp.Threading.Tasks;
using UnityEngine.AddressableAssets;

namespace Code.Infrastructure.Audio
{
    public class AudioFactory : IAudioFactory, IAudioFactoryInitializer
    {
        private IList<AudioConfig> _configs;

        public Dictionary<AudioPartition, Dictionary<int, AudioReference>> ReferenceDictionary { get; } = new();

        public async UniTask LoadConfigs() =>
            _configs = await Addressables.LoadAssetsAsync<AudioConfig>(new ConfigLocator().TryGetManyConfigAssetReferences<AudioConfig>());

        public UniTask LoadAudioClips(AudioPartition partition)
        {
            // LoadConfigs must have finished first. First throws if no config has the partition,
            // and reloading replaces the entry; references at positions 0, 1 and 2 become keys 0,
            // 1 and 2.
            ReferenceDictionary[partition] = _configs.First(x => x.partition == partition).references
                .Select((x, i) => (x, i)).ToDictionary(x => x.i, x => x.x);
            return UniTask.CompletedTask;
        }

        public void UnloadAudioClips(AudioPartition partition) => ReferenceDictionary.Remove(partition);
    }
}
