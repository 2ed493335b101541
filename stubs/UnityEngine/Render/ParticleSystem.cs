// Stand-in for the engine's ParticleSystem: play state over its duration (no particles).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        float duration = 5f;
        bool looping = true;
        bool playing;
        float startedAt;

        // The main settings, written through to the system as in the engine.
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.duration; }
                set { system.duration = value; }
            }

            public bool loop
            {
                get { return system.looping; }
                set { system.looping = value; }
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        // A non-looping system stops being alive once its duration has passed (scaled time).
        public bool isPlaying
        {
            get { return IsAlive(); }
        }

        public bool IsAlive()
        {
            return playing && (looping || Time.time - startedAt < duration);
        }

        public void Play()
        {
            if (IsAlive())
                return;
            playing = true;
            startedAt = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
