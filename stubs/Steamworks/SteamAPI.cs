// Stand-in for Steamworks.NET's SteamAPI: no client runs here, so Init answers false unless a test switched the stand-in client on.
namespace Steamworks
{
    public static class SteamAPI
    {
        public static bool Init()
        {
            return SteamClientStandIn.Running;
        }

        public static bool IsSteamRunning()
        {
            return SteamClientStandIn.Running;
        }

        public static void RunCallbacks()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
