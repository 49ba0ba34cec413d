// Stand-in for UnityEngine.ParticleSystem and the legacy UnityEngine.ParticleEmitter (engine effects): only
// whether the system is playing; no particles are made.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play(bool withChildren = true)
        {
            SetPlaying(true, withChildren);
        }

        void SetPlaying(bool value, bool withChildren)
        {
            if (!withChildren)
            {
                playing = value;
                return;
            }
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
            {
                system.playing = value;
            }
        }
    }

    public class ParticleEmitter : Component
    {
    }
}
