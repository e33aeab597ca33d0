using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using CoolEngine.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CoolEngine.Engine.Input;

namespace CoolEngine.Engine
{
    /// <summary>
    /// Handles storing commands typed into the console by the user
    /// as well as commands sent by the system.  Has to remain a class due
    /// to the Debug incapabilities of structs.
    /// </summary>
    public class ConsoleWindow : Window
    {
        /// <summary>
        /// Static, so every ConsoleWindow shares one transcript, and lines written before any
        /// window exists are still kept. The list is never trimmed, so it grows for the life of the
        /// process.
        /// </summary>
        private static List<FormattedText> transcript = new List<FormattedText>();
        /// <summary>
        /// A view over the same list, so readers see new lines as they are added but cannot change
        /// them.
        /// </summary>
        private static ReadOnlyCollection<FormattedText> readOnlyTranscript = new ReadOnlyCollection<FormattedText>(transcript);
        /// <summary>
        /// The conversation between systems and the user.
        /// </summary>
        public static ReadOnlyCollection<FormattedText> Transcript
        {
            get
            {
                return readOnlyTranscript;
            }
        }

        /// <summary>
        /// Set by the most recently constructed window; ToggleConsole throws a
        /// NullReferenceException if no window has been constructed.
        /// </summary>
        private static ConsoleWindow instance;

        private bool cursorShowing;

        /// <summary>
        /// A white pixel, stretched over DrawLocation in the background colour.
        /// </summary>
        private Texture2D blank;

        private int linesToShow;
        /// <summary>
        /// The number of lines of text to show at any one time.
        /// </summary>
        public int LinesToShow
        {
            get { return linesToShow; }
            set { linesToShow = value; }
        }

        private float fontSize;
        /// <summary>
        /// The size of the font.
        /// </summary>
        public float FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }

        private SpriteFont font;
        /// <summary>
        /// The font that text will be rendered in on the console.
        /// </summary>
        public SpriteFont Font
        {
            get { return font; }
            set { font = value; }
        }
        /// <summary>
        /// Splitting on both separators handles text that uses bare line feeds as well as the
        /// platform newline.
        /// </summary>
        private static readonly string[] newLine = new string[] { Environment.NewLine, "\n" };

        /// <summary>
        /// Must stay between 0 and transcript.Count minus the lines drawn; Draw does not clamp it
        /// and indexes out of range otherwise.
        /// </summary>
        private int linesFromEnd = 0;
        /// <summary>
        /// How many lines back from the bottom of the console move when drawing.
        /// </summary>
        public int LinesFromEnd
        {
            get { return linesFromEnd; }
            set { linesFromEnd = value; }
        }

        /// <summary>
        /// Writes to the console with the default foreground colour.
        /// </summary>
        /// <param name="input">
        /// The string of text to display, followed by a newline character.
        /// </param>
        public static void WriteLine(string input)
        {
            Write(input + Environment.NewLine, ForegroundColour);
        }

        private static Color foregroundColour;
        /// <summary>
        /// The default foreground colour of the console, defaults to white.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Colour", Justification="Learn to spell.")]
        public static Color ForegroundColour
        {
            get { return foregroundColour; }
            set { foregroundColour = value; }
        }

        /// <summary>
        /// Writes to the console with a specified foreground colour.
        /// </summary>
        /// <param name="input">
        /// The string of text to display, followed by a newline character.
        /// </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "colour", Justification="Learn to spell.")]
        public static void WriteLine(string input, Color colour)
        {
            Write(input + Environment.NewLine, colour);
        }

        /// <summary>
        /// Writes to the console with a specified foreground colour.
        /// </summary>
        /// <param name="input">
        /// The string of text to display.
        /// </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "colour", Justification="Learn to spell.")]
        public static void Write(string input, Color colour)
        {
            // RemoveEmptyEntries drops blank lines, so "a\n\nb" becomes two entries and an empty
            // string adds nothing. Write without a trailing newline still adds a whole separate
            // entry rather than continuing the previous line.
            string[] lines = input.Split(newLine, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                FormattedText ft = new FormattedText();
                ft.Colour = colour;
                // Leftover newline fragments are removed so each entry is one visual line.
                ft.Text = line.Replace(Environment.NewLine, "");
                transcript.Add(ft);
            }
        }

        /// <summary>
        /// Writes to the console with the default foreground colour.
        /// </summary>
        /// <param name="input">
        /// The string of text to display.
        /// </param>
        public static void Write(string input)
        {
            Write(input, ForegroundColour);
        }

        /// <summary>
        /// Initialises a new instance of ConsoleWindow.
        /// </summary>
        /// <param name="game">
        /// The game that this GuiControl should be added to.
        /// </param>
        /// <param name="renderer">
        /// The GuiRenderer that will draw this GuiControl.
        /// </param>
        public ConsoleWindow(CoolGame game, GuiRenderer renderer)
            : base(game, renderer, GameMenuControl.Instance)
        {
            instance = this;
            // Registering the service twice throws, so only one ConsoleWindow can be built per
            // game.
            game.Services.AddService(typeof(ConsoleWindow), this);
            ForegroundColour = Color.White;
            BackgroundColour = Color.Black;
            // Int32.MaxValue draws the console after all other components, so it sits on top.
            DrawOrder = Int32.MaxValue;
            Variables.RegisterControl("console", this);
        }

        /// <summary>
        /// Method overridden to make the console invisible when initialised.
        /// </summary>
        public override void Initialize()
        {
            // Starts hidden and disabled; ToggleConsole flips both flags so they stay in step.
            Enabled = false;
            Visible = false;
            Font = Game.Content.Load<SpriteFont>(@"Fonts\Calibri");
            // The title label is drawn with the window, so it needs its font before the first draw.
            TitleLabel.Font = Font;
            Title = "Console";
            blank = new Texture2D(Game.GraphicsDevice, 1, 1);
            blank.SetData(new[] { Color.White });
            DrawLocation = new Rectangle(0, 0, Game.Graphics.PreferredBackBufferWidth, Game.Graphics.PreferredBackBufferHeight / 2);
            // Lines fit into half the back buffer height; e.g. a 300-pixel-high area with 20-pixel
            // text gives 15 lines.
            LinesToShow = (int) (DrawLocation.Height / Font.MeasureString("test").Y);
            base.Initialize();
        }

        /// <summary>
        /// Method overridden to draw the text.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Draws only the newest lines, so scrolling is done through LinesFromEnd rather than
            // by the list order.
            int linesToDraw = Math.Min(LinesToShow, transcript.Count);
            // Fills DrawLocation only, so the console covers its own area; MonoGame's Clear ignores
            // the scissor rectangle and would clear the whole device.
            Batch.Draw(blank, DrawLocation, BackgroundColour);
            for (int i = 0; i < linesToDraw; i++)
            {
                // Example: 100 lines, 15 shown and LinesFromEnd 0 draws indices 85 to 99;
                // LinesFromEnd 5 draws 80 to 94.
                FormattedText text = transcript[transcript.Count - linesToDraw + i - LinesFromEnd];
                Vector2 stringSize = Font.MeasureString(text.Text);
                Batch.DrawString(Font, text.Text, TopLeft + new Vector2(5, 5 + (i * stringSize.Y)), text.Colour);
            }
            base.Draw(gameTime);
        }

        /// <summary>
        /// Updates the cursor's blink state.
        /// </summary>
        /// <param name="gameTime">
        /// The games current timings.
        /// </param>
        public override void Update(GameTime gameTime)
        {
            // Counts half seconds, so cursorShowing flips twice a second.
            cursorShowing = ((int) (gameTime.TotalGameTime.TotalSeconds * 2)) % 2 == 0;
            base.Update(gameTime);
        }

        /// <summary>
        /// Toggles the console's visibility.
        /// </summary>
        /// <param name="ignored">
        /// Will be ignored.
        /// </param>
        /// <returns>
        /// Will return null.
        /// </returns>
        [Command(Command = "console.toggle", Description = "Toggles the console", Name="ToggleConsole", Help = "")]
        [DefaultBoundKey(Keys.OemTilde, ButtonPressStage.Down, "console")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "ignored", Justification="Needed to fit the delegate.")]
        public static string ToggleConsole(params string[] ignored)
        {
            // All three flags flip independently, so they only stay consistent if nothing else
            // changes them.
            instance.Visible = !instance.Visible;
            instance.Enabled = !instance.Enabled;
            instance.HasFocus = !instance.HasFocus;
            // The message is added to the transcript whether the console was opened or closed.
            WriteLine("Toggled console");
            return null;
        }
    }
}
