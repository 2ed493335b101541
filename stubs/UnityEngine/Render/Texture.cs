// Stand-in for the engine's Texture, Texture2D, RenderTexture and Sprite: blank placeholders with a size.
namespace UnityEngine
{
    public class Texture : Object
    {
        int w;
        int h;

        protected Texture(int width, int height)
        {
            w = width;
            h = height;
        }

        public virtual int width
        {
            get { return w; }
            set { w = value; }
        }

        public virtual int height
        {
            get { return h; }
            set { h = value; }
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height)
        {
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : base(width, height)
        {
        }
    }

    public sealed class Sprite : Object
    {
        Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        public Rect textureRect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot is dropped and the sprite has no pivot, while the engine's Sprite keeps it
            // as its pivot property.
            return new Sprite { texture = texture, textureRect = rect };
        }
    }
}
