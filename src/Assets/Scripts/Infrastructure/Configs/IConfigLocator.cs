/*
 * Finds a config type's Addressables asset reference, or a string for many configs.
 */
using UnityEngine.AddressableAssets;

namespace Code.Infrastructure.Configs
{
    public interface IConfigLocator
    {
        public AssetReference TryGetConfigAssetReference<T>();

        public string TryGetManyConfigAssetReferences<T>();
    }
}
