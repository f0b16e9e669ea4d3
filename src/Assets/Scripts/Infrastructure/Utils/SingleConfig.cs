/*
 * Holds one config asset of type T, addressed by the type's name; Config stays at its default
 * until LoadConfig has been awaited.
 */
using Code.Infrastructure.Configs;
using Cysharp.Threading.Tasks;
using UnityEngine.AddressableAssets;

namespace Code.Infrastructure.Utils
{
    public class SingleConfig<T>
    {
        public T Config { get; private set; }

        public async UniTask LoadConfig()
        {
            Config = await Addressables.LoadAssetAsync<T>(new ConfigLocator().TryGetConfigAssetReference<T>());
        }
    }
}
