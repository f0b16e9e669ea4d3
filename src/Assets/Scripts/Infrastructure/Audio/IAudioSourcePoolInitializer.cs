/*
 * Asynchronous step that loads configuration for the audio source pool.
 */
using Cysharp.Threading.Tasks;

namespace Code.Infrastructure.Audio
{
    public interface IAudioSourcePoolInitializer
    {
        UniTask LoadConfigs();
    }
}
