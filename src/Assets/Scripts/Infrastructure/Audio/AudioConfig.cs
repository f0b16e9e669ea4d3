/*
 * Config asset grouping audio references under one partition; each reference lists level-of-detail
 * variants of one sound.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Code.Infrastructure.Audio
{
    public class AudioConfig : ScriptableObject
    {
        public AudioPartition partition;
        public List<AudioReference> references = new();
    }

    [System.Serializable]
    public class AudioReference
    {
        public List<AudioClip> clips = new();
        public float lodStep = 10f;

        /// <summary>
        /// A level past the end of the list falls back to the first clip, so two clips and level 3
        /// give clips[0]; an empty list throws.
        /// </summary>
        public AudioClip GetClip(AudioLODLevel level) => clips.ElementAtOrDefault((int)level) ?? clips[0];
    }
}
