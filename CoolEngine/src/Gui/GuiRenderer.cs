/*
 * Owns the top-level GUI controls as a game component: it creates the shared SpriteBatch,
 * initialises its controls, updates the enabled ones and draws the visible ones each frame inside
 * one scissor-tested batch. Controls without a parent add themselves here through AddControl from
 * their constructor.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace CoolEngine.Gui
{
    public class GuiRenderer : DrawableGameComponent
    {
        public bool DesignMode { get; private set; }
        
        ReadOnlyCollection<GuiControl> readonlyControls;
        /// <summary>
        /// Keyed by DrawOrder, so controls update and draw in ascending order; GuiControl re-keys
        /// entries here when a DrawOrder changes.
        /// </summary>
        internal SortedList<int, GuiControl> controls = new SortedList<int, GuiControl>();

        public ReadOnlyCollection<GuiControl> Controls
        {
            get { return readonlyControls; }
        }

        public SpriteBatch Batch { get; private set; }

        static readonly RasterizerState scissorTest = new RasterizerState { ScissorTestEnable = true };

        public GuiRenderer() : this( null, true ) { }

        public GuiRenderer( Game game ) : base( game )
        {
            if( game == null )
                DesignMode = true;
        }

        public GuiRenderer( Game game, bool designMode ) : base( game )
        {
            DesignMode = designMode;
        }



        public void AddControl( GuiControl control )
        {
            controls.Add( control.DrawOrder, control );
        }

        
        public override void Initialize()
        {
            // Controls is null until this runs; the wrapper is live, so controls added afterwards
            // still appear.
            readonlyControls = new ReadOnlyCollection<GuiControl>( controls.Values );

            if( !DesignMode )
            {
                // The batch must exist before the loop below, since each control copies
                // Renderer.Batch in its own Initialize.
                Batch = new SpriteBatch( Game.GraphicsDevice );
            }

            foreach( GuiControl control in Controls )
                control.Initialize();

            base.Initialize();
        }


        public override void Update( GameTime gameTime )
        {
            // Only top-level controls are updated here; the base GuiControl.Update does not visit
            // children.
            foreach( GuiControl control in Controls )
                if( control.Enabled )
                    control.Update( gameTime );

            base.Update( gameTime );
        }


        public override void Draw( GameTime gameTime )
        {
            var rasterizerState = GraphicsDevice.RasterizerState;

            var scissorRectangle = GraphicsDevice.ScissorRectangle;

            // Scissor testing must be on while drawing so each control's BeginDraw clips it to its
            // own rectangle; Immediate draws each control under its own scissor rectangle.
            Batch.Begin( SpriteSortMode.Immediate, null, null, null, scissorTest );
            // Controls render in ascending DrawOrder, each drawing its children before itself.
            foreach( GuiControl control in Controls )
                if( control.Visible )
                    control.Render( gameTime );

            Batch.End();

            // Both the rasterizer state and the rectangle are restored.
            GraphicsDevice.RasterizerState = rasterizerState;
            GraphicsDevice.ScissorRectangle = scissorRectangle;
            base.Draw( gameTime );
        }
    }
}
