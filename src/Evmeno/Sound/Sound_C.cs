using System;
using UnityEngine;

namespace Evmeno.Sound
{
    public class Sound_C
    {
        /// <summary>
        /// One sound effect: its clip and the volume it plays at.
        /// </summary>
        [Serializable]
        public class SfxData
        {
            public AudioClip clip;
            public float volume = 1f;
        }
    }
}
