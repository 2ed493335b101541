// Stand-in for the engine's legacy Input (mouse buttons only; the host presses them for the next frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<int> held = new HashSet<int>();
        private static readonly HashSet<int> down = new HashSet<int>();
        private static readonly HashSet<int> up = new HashSet<int>();

        static Input()
        {
            Host.FrameEnded += () =>
            {
                down.Clear();
                up.Clear();
            };
            Host.WorldReset += () =>
            {
                held.Clear();
                down.Clear();
                up.Clear();
            };
        }

        public static bool GetMouseButton(int button)
        {
            return held.Contains(button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return down.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return up.Contains(button);
        }

        // Host side: the button goes down in the next frame and stays held.
        public static void PressMouseButton(int button)
        {
            if (held.Add(button))
            {
                down.Add(button);
            }
        }

        // Host side: the button comes up in the next frame.
        public static void ReleaseMouseButton(int button)
        {
            held.Remove(button);
            up.Add(button);
        }
    }
}
