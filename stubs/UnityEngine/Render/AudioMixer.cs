// Stand-in for the engine's UnityEngine.Audio mixer group (state only).
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
