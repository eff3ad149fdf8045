// Stand-in for UnityEngine (Unity engine core): Texture, Texture2D, TextureFormat, Sprite.
namespace UnityEngine
{
    /// <summary>Pixel formats of a texture.</summary>
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        DXT1 = 10,
        DXT5 = 12,
        RGBA4444 = 13,
        BGRA32 = 14
    }

    /// <summary>A texture as state: its size only.</summary>
    public class Texture : Object
    {
        /// <summary>Only textures of a kind are made.</summary>
        protected Texture()
        {
        }

        /// <summary>Width in pixels.</summary>
        public virtual int width { get; set; }

        /// <summary>Height in pixels.</summary>
        public virtual int height { get; set; }
    }

    /// <summary>A 2D texture: its size and format (no pixels are kept; mipChain is not kept either).</summary>
    public class Texture2D : Texture
    {
        /// <summary>A texture of that size in RGBA32 with mipmaps.</summary>
        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>A texture of that size and format.</summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        /// <summary>The pixel format.</summary>
        public TextureFormat format { get; private set; }

        /// <summary>Changes the size (the pixels are not kept).</summary>
        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            return true;
        }
    }

    /// <summary>A sprite: a rectangle of a texture with a pivot.</summary>
    public class Sprite : Object
    {
        Sprite()
        {
        }

        /// <summary>The texture the sprite is cut from.</summary>
        public Texture2D texture { get; private set; }

        /// <summary>The rectangle in the texture, in pixels.</summary>
        public Rect rect { get; private set; }

        /// <summary>The pivot in pixels from the rectangle's corner.</summary>
        public Vector2 pivot { get; private set; }

        /// <summary>Pixels per world unit.</summary>
        public float pixelsPerUnit { get; private set; }

        /// <summary>A sprite from a rectangle of a texture, with a pivot given as a fraction of the rectangle.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.pixelsPerUnit = pixelsPerUnit;
            sprite.name = texture == null ? "" : texture.name;
            return sprite;
        }
    }
}
