// Stand-in for the engine's AudioClip, AudioSource and AudioListener: play state and time, no sound.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip()
        {
        }

        public int samples { get; private set; }

        public int channels { get; private set; }

        public int frequency { get; private set; }

        // Seconds: samples per channel over the sample rate.
        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The stream argument is ignored and no sample data is kept, while the engine's
            // streamed clip fetches its samples through a callback.
            AudioClip clip = new AudioClip { samples = lengthSamples, channels = channels, frequency = frequency };
            clip.name = name;
            return clip;
        }
    }

    public sealed class AudioListener : Behaviour
    {
        static AudioListener()
        {
            Host.WorldReset += () =>
            {
                volume = 1f;
                pause = false;
            };
        }

        public static float volume { get; set; } = 1f;

        // While paused no source advances, except those that ignore the listener's pause.
        public static bool pause { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        // A sound started by PlayOneShot.
        public struct OneShot
        {
            public AudioClip clip;
            public float volumeScale;
        }

        AudioClip current;
        float vol = 1f;
        bool playing;
        bool paused;
        float position;
        List<float> oneShotsLeft = new List<float>();

        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public bool ignoreListenerPause;

        // Every PlayOneShot call, in order (for tests to read).
        public List<OneShot> oneShots = new List<OneShot>();

        public AudioClip clip
        {
            get { return current; }
            set
            {
                // A new clip stops what was playing.
                if (value != current && playing)
                {
                    playing = false;
                    position = 0f;
                }
                current = value;
            }
        }

        public float volume
        {
            get { return vol; }
            set { vol = Mathf.Clamp01(value); }
        }

        // Playing the clip or a one-shot, and not paused.
        public bool isPlaying
        {
            get { return !paused && (playing || oneShotsLeft.Count > 0); }
        }

        // Seconds into the clip.
        public float time
        {
            get { return position; }
            set { position = Mathf.Max(0f, value); }
        }

        void OnEnable()
        {
            if (playOnAwake && current != null)
                Play();
        }

        void OnDisable()
        {
            Stop();
        }

        public void Play()
        {
            if (current == null)
                return;
            playing = true;
            paused = false;
            position = 0f;
        }

        public void Pause()
        {
            if (isPlaying)
                paused = true;
        }

        public void UnPause()
        {
            paused = false;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            position = 0f;
            oneShotsLeft.Clear();
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
                return;
            oneShots.Add(new OneShot { clip = clip, volumeScale = volumeScale });
            oneShotsLeft.Add(clip.length);
        }

        // Sound runs on real time, so a zero time scale does not hold it.
        void Update()
        {
            if (paused || (AudioListener.pause && !ignoreListenerPause))
                return;
            // A negative pitch still moves time forward here, while the engine plays the clip
            // backwards at a negative pitch.
            float dt = Time.unscaledDeltaTime * Mathf.Abs(pitch);
            for (int i = oneShotsLeft.Count - 1; i >= 0; i--)
            {
                oneShotsLeft[i] -= dt;
                if (oneShotsLeft[i] <= 0f)
                    oneShotsLeft.RemoveAt(i);
            }
            if (!playing)
                return;
            position += dt;
            float length = current != null ? current.length : 0f;
            if (position < length)
                return;
            if (loop && length > 0f)
                position %= length;
            else
            {
                playing = false;
                position = 0f;
            }
        }
    }
}
