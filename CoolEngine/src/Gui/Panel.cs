using CoolEngine.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CoolEngine.Engine.Input;

namespace CoolEngine.Gui
{
    /// <summary>
    /// A window designed to be connected to a GameMenuControl.
    /// </summary>
    public class Panel : GuiControl
    {
        /// <summary>
        /// Initialises a new instance of the Panel.
        /// </summary>
        /// <param name="game">
        /// The game this GuiControl will be added to.
        /// </param>
        /// <param name="renderer">
        /// The GuiRenderer that will draw this GuiControl.
        /// </param>
        public Panel(CoolGame game, GuiRenderer renderer)
            : base(game, renderer)
        {
            // The same default is repeated in every constructor, so a new constructor must set it
            // as well.
            BackgroundColour = Color.LightGray;
        }

        /// <summary>
        /// Initialises a new instance of the Panel.
        /// </summary>
        /// <param name="game">
        /// The game this GuiControl will be added to.
        /// </param>
        /// <param name="renderer">
        /// The GuiRenderer that will draw this GuiControl.
        /// </param>
        /// <param name="parent">
        /// The GuiControl this GuiControl will be a child of.
        /// </param>
        public Panel(CoolGame game, GuiRenderer renderer, GuiControl parent)
            : base(game, renderer, parent)
        {
            BackgroundColour = Color.LightGray;
        }

        /// <summary>
        /// Initialises a new instance of the Panel.
        /// </summary>
        public Panel()
        {
            BackgroundColour = Color.LightGray;
        }
        
        /// <summary>
        /// This is the panel's own field; Draw only calls the base, so the colour has effect only
        /// where other code reads it.
        /// </summary>
        private Color backgroundColour;
        /// <summary>
        /// The colour of the panel's background.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Colour", Justification="Learn to spell.")]
        public Color BackgroundColour
        {
            get { return backgroundColour; }
            set { backgroundColour = value; }
        }

        /// <summary>
        /// Draws the panel.
        /// </summary>
        /// <param name="gameTime">
        /// The current timing of the game.
        /// </param>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
