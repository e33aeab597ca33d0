using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CoolEngine;

namespace CoolEngine.Gui
{
    /// <summary>
    /// Allows for the creation of labels used typically in windows to show information
    /// about the current state of the game.
    /// </summary>
    public class Label : GuiControl
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Label() { }

        /// <summary>
        /// Initialises a new instance of a label.
        /// </summary>
        /// <param name="game">
        /// The game that this GuiControl should be added to.
        /// </param>
        /// <param name="renderer">
        /// The GuiRenderer that will draw this GuiControl.
        /// </param>
        public Label(CoolGame game, GuiRenderer renderer)
            : base(game, renderer) { }

        /// <summary>
        /// Initialises a new instance of a label.
        /// </summary>
        /// <param name="game">
        /// The game that this GuiControl should be added to.
        /// </param>
        /// <param name="renderer">
        /// The GuiRenderer that will draw this GuiControl.
        /// </param>
        /// <param name="parent">
        /// The GuiControl this GuiControl will be a child of.
        /// </param>
        public Label(CoolGame game, GuiRenderer renderer, GuiControl parent)
            : base(game, renderer, parent) { }

        private string text;
        /// <summary>
        /// The text to display on the label.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        private SpriteFont font;
        /// <summary>
        /// The sprite font to use when drawing the text of the label.
        /// </summary>
        public SpriteFont Font
        {
            get { return font; }
            set { font = value; }
        }

        private Color colour;
        /// <summary>
        /// The colour to render the text in.
        /// </summary>
        public Color Colour
        {
            get { return colour; }
            set { colour = value; }
        }

        /// <summary>
        /// Overriden to draw the text of the label.
        /// </summary>
        /// <param name="gameTime">
        /// The current timing state of the game.
        /// </param>
        public override void Draw(GameTime gameTime)
        {
            // Font and Text must be set before drawing; the default constructor leaves both null,
            // and Colour defaults to transparent black.
            Batch.DrawString(Font, Text, TopLeft, Colour);
            base.Draw(gameTime);
        }
    }
}
