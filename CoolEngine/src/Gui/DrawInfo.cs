using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CoolEngine.Gui
{
    /// <summary>
    /// Struct that represents data about a single item to draw.
    /// </summary>
    struct DrawInfo
    {
        /// <summary>
        /// A struct with no constructor, so a default value has a null texture and an empty
        /// rectangle.
        /// </summary>
        private Texture2D texture;
        /// <summary>
        /// The Texture2D to draw.
        /// </summary>
        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        private Rectangle location;
        /// <summary>
        /// Where the texture should be drawn to.
        /// </summary>
        public Rectangle Location
        {
            get { return location; }
            set { location = value; }
        }

        private Color tint;
        /// <summary>
        /// The tint that the texture should be rendered in.
        /// </summary>
        public Color Tint
        {
            get { return tint; }
            set { tint = value; }
        }
    }
}
