// Stand-in for Steamworks.NET's SteamUserStats: achievements kept in memory while the stand-in client runs.
namespace Steamworks
{
    public static class SteamUserStats
    {
        public static bool RequestCurrentStats()
        {
            return SteamClientStandIn.Running;
        }

        public static bool SetAchievement(string pchName)
        {
            if (!SteamClientStandIn.Running || string.IsNullOrEmpty(pchName))
                return false;
            SteamClientStandIn.achievements[pchName] = true;
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            if (!SteamClientStandIn.Running || string.IsNullOrEmpty(pchName))
                return false;
            SteamClientStandIn.achievements[pchName] = false;
            return true;
        }

        /// <summary>
        /// A name never set answers true with pbAchieved false in this stub; Steam returns false
        /// for a name the game does not define.
        /// </summary>
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            if (!SteamClientStandIn.Running || string.IsNullOrEmpty(pchName))
                return false;
            SteamClientStandIn.achievements.TryGetValue(pchName, out pbAchieved);
            return true;
        }

        // Sends the set achievements to the service (kept as stored).
        public static bool StoreStats()
        {
            if (!SteamClientStandIn.Running)
                return false;
            foreach (var pair in SteamClientStandIn.achievements)
                SteamClientStandIn.stored[pair.Key] = pair.Value;
            return true;
        }
    }
}
