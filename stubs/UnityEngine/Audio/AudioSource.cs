// Stand-in for UnityEngine.AudioSource and AudioRolloffMode (engine audio): keeps its settings and whether it is
// playing (from Play until Stop); no sound is made.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1,
        Custom = 2
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool bypassEffects;
        public bool bypassListenerEffects;
        public bool bypassReverbZones;
        public bool playOnAwake = true;
        public bool loop;
        public int priority = 128;
        public float volume = 1f;
        public float pitch = 1f;
        public float spatialBlend;
        public float reverbZoneMix = 1f;
        public float dopplerLevel = 1f;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public float spread;

        bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            playing = true;
        }

        // Like the engine: a temporary "One shot audio" object at the point, playing the clip, removed when the clip is over.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            GameObject gameObject = new GameObject("One shot audio");
            gameObject.transform.position = position;
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.spatialBlend = 1f;
            source.volume = volume;
            source.Play();
            Object.Destroy(gameObject, clip.length * Mathf.Max(Time.timeScale, 0.01f));
        }
    }
}
