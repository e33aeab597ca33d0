using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CoolEngine.Engine
{
    /// <summary>
    /// A way of storing a line of text with an associated foreground colour.
    /// </summary>
    public struct FormattedText
    {
        /// <summary>
        /// A struct, so copies taken from a list are independent; changing one returned copy does
        /// not change the stored entry.
        /// </summary>
        private string text;
        /// <summary>
        /// The text we want to store.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Defaults to transparent black if never set, since struct fields start zeroed.
        /// </summary>
        private Color colour;
        /// <summary>
        /// The colour of Text, also known as the foreground colour.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Colour", Justification="Learn to spell.")]
        public Color Colour
        {
            get { return colour; }
            set { colour = value; }
        }
    }
}
