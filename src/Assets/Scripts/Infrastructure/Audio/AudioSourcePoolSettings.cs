/*
 * Config asset naming the two prefabs AudioSourcePool instantiates.
 */
using UnityEngine;

namespace Code.Infrastructure.Audio
{
    public class AudioSourcePoolSettings : ScriptableObject
    {
        public GameObject full3DSource;
        public GameObject noBlendSource;
    }
}
