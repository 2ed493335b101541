// Stand-in for the engine's immediate-mode GUI: nothing is drawn, but each frame's calls are listed.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static readonly List<string> calls = new List<string>();
        static int callsFrame = -1;

        static GUI()
        {
            Host.WorldReset += () => calls.Clear();
        }

        // What GUI calls drew in the current frame, e.g. "Label: Jump" or "DrawTexture: glyph".
        public static List<string> drawn
        {
            get
            {
                if (callsFrame != Time.frameCount)
                {
                    calls.Clear();
                    callsFrame = Time.frameCount;
                }
                return calls;
            }
        }

        public static void Label(Rect position, string text)
        {
            drawn.Add("Label: " + text);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            drawn.Add("DrawTexture: " + (image == null ? "null" : image.name));
        }
    }
}
