/*
 * Uses the config type's name as its Addressables key; for example, AudioConfig gives
 * "AudioConfig".
 */
using UnityEngine.AddressableAssets;

namespace Code.Infrastructure.Configs
{
    public class ConfigLocator : IConfigLocator
    {
        public AssetReference TryGetConfigAssetReference<T>() => new AssetReference(typeof(T).Name);

        public string TryGetManyConfigAssetReferences<T>() => typeof(T).Name;
    }
}
