// Stand-in for Unity's AudioSource (nothing is heard: a played clip counts as playing until its length has passed,
// a looping one until stopped).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        private bool isPlay;
        private float playStartTime;

        public bool isPlaying => isPlay && (loop || clip == null || Time.time - playStartTime < clip.length);

        public void Play()
        {
            isPlay = true;
            playStartTime = Time.time;
        }

        public void Stop() => isPlay = false;

        public void PlayOneShot(AudioClip _clip, float _volumeScale = 1f) { }
    }
}
