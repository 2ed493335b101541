// Stand-in for the achievements and sign-in service's client: the switch and state a test may drive (no script calls it).
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamClientStandIn
    {
        // Whether the stand-in client runs; off unless a test turns it on.
        public static bool Running;

        // The signed-in user's name, answered by SteamFriends.GetPersonaName.
        public static string PersonaName = "Player";

        // Achievement name -> unlocked, as set (and cleared) since the last reset.
        internal static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();

        // Achievement name -> unlocked, as last sent by StoreStats.
        internal static readonly Dictionary<string, bool> stored = new Dictionary<string, bool>();

        // Registered callback handlers by callback type.
        internal static readonly Dictionary<System.Type, List<object>> callbacks = new Dictionary<System.Type, List<object>>();

        static bool subscribed;

        // Names of the achievements stored as unlocked.
        public static IReadOnlyCollection<string> StoredAchievements
        {
            get
            {
                List<string> names = new List<string>();
                foreach (KeyValuePair<string, bool> pair in stored)
                {
                    if (pair.Value)
                        names.Add(pair.Key);
                }
                return names;
            }
        }

        public static bool IsStored(string name)
        {
            bool value;
            return stored.TryGetValue(name, out value) && value;
        }

        // Opens (true) or closes (false) the overlay: raises GameOverlayActivated_t when running.
        public static void RaiseOverlay(bool active)
        {
            if (!Running)
                return;
            GameOverlayActivated_t data = new GameOverlayActivated_t();
            data.m_bActive = (byte)(active ? 1 : 0);
            Callback<GameOverlayActivated_t>.Dispatch(data);
        }

        // Switches the client off and forgets achievements, handlers and the name.
        public static void Reset()
        {
            Running = false;
            PersonaName = "Player";
            achievements.Clear();
            stored.Clear();
            callbacks.Clear();
        }

        internal static void Register(System.Type type, object callback)
        {
            if (!subscribed)
            {
                subscribed = true;
                // Handlers belong to the game's objects, which a world reset destroys.
                Host.WorldReset += callbacks.Clear;
            }
            List<object> list;
            if (!callbacks.TryGetValue(type, out list))
            {
                list = new List<object>();
                callbacks[type] = list;
            }
            list.Add(callback);
        }

        internal static List<object> Registered(System.Type type)
        {
            List<object> list;
            return callbacks.TryGetValue(type, out list) ? new List<object>(list) : new List<object>();
        }

        internal static void Unregister(System.Type type, object callback)
        {
            List<object> list;
            if (callbacks.TryGetValue(type, out list))
                list.Remove(callback);
        }
    }
}
