// Stand-in for UnityEngine.Animation (legacy engine animation): records the clip last played; clips never end on their own.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        string playing;

        public bool isPlaying
        {
            get { return playing != null; }
        }

        // The default clip has no name here.
        public bool Play()
        {
            return Play("");
        }

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public bool IsPlaying(string name)
        {
            return playing == name;
        }
    }
}
