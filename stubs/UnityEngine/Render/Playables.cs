// Stand-in for the engine's UnityEngine.Playables director: timeline play state and time (nothing is animated).
namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    // A timeline asset; its duration decides when the director stops.
    public abstract class PlayableAsset : Object
    {
        public virtual double duration
        {
            get { return double.PositiveInfinity; }
        }
    }

    public sealed class PlayableDirector : Behaviour
    {
        double position;

        public PlayableAsset playableAsset;

        public PlayState state { get; private set; }

        public double duration
        {
            get { return playableAsset != null ? playableAsset.duration : 0.0; }
        }

        public double time
        {
            get { return position; }
            set { position = value; }
        }

        // Without an asset there is nothing to play.
        public void Play()
        {
            if (playableAsset == null)
                return;
            state = PlayState.Playing;
        }

        public void Stop()
        {
            state = PlayState.Paused;
            position = 0.0;
        }

        public void Evaluate()
        {
        }

        void OnDisable()
        {
            if (state == PlayState.Playing)
                Stop();
        }

        // Game time drives the timeline; at the end it stops.
        void Update()
        {
            if (state != PlayState.Playing)
                return;
            position += Time.deltaTime;
            if (position >= duration)
                Stop();
        }
    }
}
