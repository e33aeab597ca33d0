/*
 * A control with two child controls, a title label and a body panel, built in every constructor
 * with this window as their parent after the base GuiControl constructor has run. Title reads and
 * writes the label's text, and BackgroundColour starts as LightGray.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace CoolEngine.Gui
{
    public class Window : GuiControl
    {
        public Label TitleLabel { get; set; }
        public Panel Body { get; set; }

        public string Title
        {
            // Throws NullReferenceException if TitleLabel has been set to null.
            get { return TitleLabel.Text; }
            set { TitleLabel.Text = value; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", 
                                    "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Colour", 
                                    Justification = "Learn to spell." )]
        public Color BackgroundColour { get; set; }

        public Window()
        {
            // Game and Renderer here come from the parameterless GuiControl constructor, which
            // reads them from GameManager.
            TitleLabel = new Label( Game, Renderer, this );
            Body = new Panel( Game, Renderer, this );

            BackgroundColour = Color.LightGray;
        }

        public Window( CoolGame game, GuiRenderer renderer ) : 
                base( game, renderer )
        {
            TitleLabel = new Label( game, renderer, this );
            Body = new Panel( game, renderer, this );

            BackgroundColour = Color.LightGray;
        }

        public Window( CoolGame game, GuiRenderer renderer, GuiControl parent ) :
                base( game, renderer, parent )
        {
            TitleLabel = new Label( game, renderer, this );
            Body = new Panel( game, renderer, this );

            BackgroundColour = Color.LightGray;
        }

        protected override void InitializeComponent()
        {
        }
    }
}
