// Stand-in for Steamworks.NET's Callback<T>: a registered handler for one kind of client event.
using System;

namespace Steamworks
{
    /// <summary>
    /// Unlike Steamworks.NET, where each Callback object is independent, registering a handler here
    /// unregisters any earlier Callback already holding that same handler.
    /// </summary>
    public sealed class Callback<T> : IDisposable
    {
        public delegate void DispatchDelegate(T param);

        DispatchDelegate handler;
        bool registered;

        public Callback(DispatchDelegate func)
        {
            Register(func);
        }

        // Registers the handler; an earlier registration of the same handler is replaced.
        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }

        public void Register(DispatchDelegate func)
        {
            if (func == null)
                throw new ArgumentNullException(nameof(func));
            if (registered)
                Unregister();
            foreach (object o in SteamClientStandIn.Registered(typeof(T)))
            {
                Callback<T> earlier = (Callback<T>)o;
                if (earlier.handler == func)
                    earlier.Unregister();
            }
            handler = func;
            registered = true;
            SteamClientStandIn.Register(typeof(T), this);
        }

        public void Unregister()
        {
            if (!registered)
                return;
            registered = false;
            SteamClientStandIn.Unregister(typeof(T), this);
        }

        public void Dispose()
        {
            Unregister();
        }

        internal static void Dispatch(T data)
        {
            foreach (object o in SteamClientStandIn.Registered(typeof(T)))
            {
                Callback<T> callback = (Callback<T>)o;
                // A handler on a destroyed game object is no longer called.
                UnityEngine.Object owner = callback.handler.Target as UnityEngine.Object;
                // The real Steamworks.NET dispatcher has no such check and still calls every
                // registered handler.
                if (!ReferenceEquals(owner, null) && owner == null)
                    continue;
                callback.handler(data);
            }
        }
    }
}
