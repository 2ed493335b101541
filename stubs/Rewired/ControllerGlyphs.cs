// Stand-in for the input package demo's ControllerGlyphs: a blank sprite per controller element.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired.Demos
{
    public class ControllerGlyphs : MonoBehaviour
    {
        const int GlyphSize = 32;

        static readonly Dictionary<string, Sprite> glyphs = new Dictionary<string, Sprite>();

        // The same blank sprite comes back for the same hardware, element and range; null for no element.
        public static Sprite GetGlyph(Guid joystickGuid, int elementIdentifierId, AxisRange axisRange)
        {
            if (elementIdentifierId < 0)
                return null;
            string key = joystickGuid + "/" + elementIdentifierId + "/" + axisRange;
            Sprite sprite;
            if (!glyphs.TryGetValue(key, out sprite) || sprite == null)
            {
                Texture2D texture = new Texture2D(GlyphSize, GlyphSize);
                sprite = Sprite.Create(texture, new Rect(0, 0, GlyphSize, GlyphSize), new Vector2(0.5f, 0.5f));
                sprite.name = "Glyph " + elementIdentifierId + " " + axisRange;
                glyphs[key] = sprite;
            }
            return sprite;
        }
    }
}
