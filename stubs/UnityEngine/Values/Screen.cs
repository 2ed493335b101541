// Stand-in for the engine's Screen, Resolution, Cursor and CursorLockMode (state only).
using System;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public static class Screen
    {
        // The modes the stand-in display offers, smallest first.
        private static readonly int[,] modes =
        {
            { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 800 }, { 1366, 768 },
            { 1600, 900 }, { 1920, 1080 }, { 2560, 1440 }
        };

        private const int DefaultRefreshRate = 60;

        private static Resolution current;
        private static bool isFullScreen;

        static Screen()
        {
            Reset();
            Host.WorldReset += Reset;
        }

        private static void Reset()
        {
            current = new Resolution { width = 1920, height = 1080, refreshRate = DefaultRefreshRate };
            isFullScreen = true;
        }

        public static int width
        {
            get { return current.width; }
        }

        public static int height
        {
            get { return current.height; }
        }

        public static Resolution currentResolution
        {
            // This follows SetResolution even when not full screen, unlike the engine, which in
            // windowed play reports the desktop's resolution here.
            get { return current; }
        }

        // A fresh copy each call, as the engine gives.
        public static Resolution[] resolutions
        {
            get
            {
                int n = modes.GetLength(0);
                Resolution[] list = new Resolution[n];
                for (int i = 0; i < n; i++)
                {
                    // Every mode reports 60 Hz, whereas the engine lists the refresh rates the
                    // display offers.
                    list[i] = new Resolution { width = modes[i, 0], height = modes[i, 1], refreshRate = DefaultRefreshRate };
                }
                return list;
            }
        }

        public static bool fullScreen
        {
            get { return isFullScreen; }
            set { isFullScreen = value; }
        }

        // The screen takes the size at once.
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            SetResolution(width, height, fullscreen, 0);
        }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            current.width = width;
            current.height = height;
            if (preferredRefreshRate > 0)
            {
                current.refreshRate = preferredRefreshRate;
            }
            isFullScreen = fullscreen;
        }

        // Old API: locking also hides the cursor.
        [Obsolete("Property lockCursor has been deprecated. Use Cursor.lockState and Cursor.visible instead.")]
        public static bool lockCursor
        {
            get { return Cursor.lockState == CursorLockMode.Locked; }
            set
            {
                Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None;
                Cursor.visible = !value;
            }
        }
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2
    }

    public static class Cursor
    {
        private static CursorLockMode lockMode;
        private static bool isVisible = true;

        static Cursor()
        {
            Host.WorldReset += () =>
            {
                lockMode = CursorLockMode.None;
                isVisible = true;
            };
        }

        public static CursorLockMode lockState
        {
            get { return lockMode; }
            set { lockMode = value; }
        }

        public static bool visible
        {
            get { return isVisible; }
            set { isVisible = value; }
        }
    }
}
