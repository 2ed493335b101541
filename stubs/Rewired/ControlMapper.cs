// Stand-in for the input package's ControlMapper screen: open/closed state and its events.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Rewired.UI.ControlMapper
{
    public class ControlMapper : MonoBehaviour
    {
        // Raised by Open and Close, in the same order as the package: C# events, then the UnityEvents.
        public event Action ScreenOpenedEvent;
        public event Action ScreenClosedEvent;

        public UnityEvent onScreenOpened = new UnityEvent();
        public UnityEvent onScreenClosed = new UnityEvent();

        bool open;

        public bool isOpen
        {
            get { return open; }
        }

        public void Open()
        {
            if (open)
                return;
            open = true;
            if (ScreenOpenedEvent != null)
                ScreenOpenedEvent();
            if (onScreenOpened != null)
                onScreenOpened.Invoke();
        }

        public void Close(bool save)
        {
            if (!open)
                return;
            open = false;
            if (ScreenClosedEvent != null)
                ScreenClosedEvent();
            if (onScreenClosed != null)
                onScreenClosed.Invoke();
        }
    }
}
