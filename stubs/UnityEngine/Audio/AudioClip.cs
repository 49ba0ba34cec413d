// Stand-in for UnityEngine.AudioClip (engine audio asset): a named clip with a length in seconds, no samples.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }
}
