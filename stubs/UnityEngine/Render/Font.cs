// Stand-in for UnityEngine (Unity engine core): Font.
namespace UnityEngine
{
    /// <summary>A font, known by name only (no glyphs).</summary>
    public class Font : Object
    {
        /// <summary>An unnamed font.</summary>
        public Font()
        {
        }

        /// <summary>A font of that name.</summary>
        public Font(string name)
        {
            this.name = name;
        }
    }
}
