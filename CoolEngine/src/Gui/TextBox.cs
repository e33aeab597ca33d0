using System;
using System.Collections.Generic;
using CoolEngine.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CoolEngine.Engine.Input;

namespace CoolEngine.Gui
{
    /// <summary>
    /// A GuiControl that stores lines of text, each with its own colour, for display in a
    /// predetermined box on screen.
    /// </summary>
    public class TextBox : GuiControl
    {
        /// <summary>
        /// Initialises a new TextBox.
        /// </summary>
        public TextBox()
        {
            Text = new List<FormattedText>();
        }

        /// <summary>
        /// Initialises a new TextBox.
        /// </summary>
        /// <param name="game">
        /// The game that this GuiControl should be added to.
        /// </param>
        /// <param name="renderer">
        /// The GuiRenderer that will draw this GuiControl.
        /// </param>
        public TextBox(CoolGame game, GuiRenderer renderer)
            : base(game, renderer)
        {
            Text = new List<FormattedText>();
        }

        /// <summary>
        /// Initialises a new TextBox.
        /// </summary>
        /// <param name="game">
        /// The game that this GuiControl should be added to.
        /// </param>
        /// <param name="renderer">
        /// The GuiRenderer that will draw this GuiControl.
        /// </param>
        /// <param name="parent">
        /// The GuiControl that this GuiControl should be a child of.
        /// </param>
        public TextBox(CoolGame game, GuiRenderer renderer, GuiControl parent)
            : base(game, renderer, parent)
        {
            Text = new List<FormattedText>();
        }
        private List<FormattedText> text;
        /// <summary>
        /// The text to display.
        /// </summary>
        public List<FormattedText> Text
        {
            get { return text; }
            private set { text = value; }
        }

        /// <summary>
        /// Unlike the console, only the platform newline splits text; bare line feeds stay inside
        /// an entry.
        /// </summary>
        private static readonly string[] newLine = new [] { Environment.NewLine };

        /// <summary>
        /// Writes to the text box with the specified foreground colour.
        /// </summary>
        /// <param name="input">
        /// The text to display.
        /// </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "colour", Justification="Learn to spell.")]
        public void Write(string input, Color colour)
        {
            // Empty segments are dropped, so blank lines are never stored and an empty input adds
            // nothing.
            string[] lines = input.Split(newLine, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                FormattedText ft = new FormattedText();
                ft.Colour = colour;
                ft.Text = line;
                // Entries only accumulate; nothing in this class removes or limits them.
                Text.Add(ft);
            }
        }

        /// <summary>
        /// Writes the specified input to the TextBox in a newline.
        /// </summary>
        /// <param name="input">
        /// The input string to write.
        /// </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "colour", Justification="Learn to spell.")]
        public void WriteLine(string input, Color colour)
        {
            Write(input + Environment.NewLine, colour);
        }

        /// <summary>
        /// Writes the specified input to the TextBox in a newline.
        /// </summary>
        /// <param name="input">
        /// The input string to write.
        /// </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "colour", Justification="Learn to spell.")]
        public void WriteLine(string input)
        {
            // Defaults to white, unlike the console, which uses its settable ForegroundColour.
            Write(input + Environment.NewLine, Color.White);
        }

        /// <summary>
        /// Writes the specified input to the TextBox in white.
        /// </summary>
        /// <param name="input">
        /// The input string to write.
        /// </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "colour", Justification="Learn to spell.")]
        public void Write(string input)
        {
            Write(input, Color.White);
        }
    }
}
