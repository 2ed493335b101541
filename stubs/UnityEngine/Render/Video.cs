// Stand-in for the engine's UnityEngine.Video player and clip: play state and time, no pictures.
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        // Host side: a blank clip of the given length in seconds.
        public VideoClip(string name, double length)
        {
            this.name = name;
            this.length = length;
        }

        public double length { get; private set; }
    }

    public sealed class VideoPlayer : Behaviour
    {
        bool playing;
        double position;

        public VideoClip clip;

        public bool isPlaying
        {
            get { return playing; }
        }

        public double time
        {
            get { return position; }
            set { position = value; }
        }

        public double length
        {
            get { return clip != null ? clip.length : 0.0; }
        }

        public void Play()
        {
            if (clip != null)
                playing = true;
        }

        public void Stop()
        {
            playing = false;
            position = 0.0;
        }

        void OnDisable()
        {
            Stop();
        }

        // Video runs on real time; it stops at the clip's end.
        void Update()
        {
            if (!playing)
                return;
            position += Time.unscaledDeltaTime;
            if (position < length)
                return;
            playing = false;
            position = length;
        }
    }
}
