// Stand-in for Steamworks.NET's SteamFriends: the signed-in user's name.
namespace Steamworks
{
    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return SteamClientStandIn.Running ? SteamClientStandIn.PersonaName : "";
        }
    }
}
