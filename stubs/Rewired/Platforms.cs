// Stand-in for the input package's platform enums (Rewired.Platforms).
namespace Rewired.Platforms
{
    public enum Platform
    {
        Unknown = 0,
        Windows,
        OSX,
        Linux,
        Android,
        iOS,
        WebGL,
        XboxOne,
        PS4,
        Switch
    }

    public enum EditorPlatform
    {
        None = 0,
        Windows,
        OSX,
        Linux,
        Unknown
    }

    public enum WebplayerPlatform
    {
        None = 0,
        Windows,
        OSX,
        Linux,
        Unknown
    }
}
