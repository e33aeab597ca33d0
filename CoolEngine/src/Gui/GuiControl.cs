/*
 * Forms a tree of GUI controls, each keeping its children in a list sorted by draw order and
 * registering itself in its parent's list or, given a renderer, in the renderer's when it has no
 * parent. The renderer drives Initialize and Render down the tree, and Render clips each control
 * to its DrawLocation with a scissor rectangle. Focus and the counter handing out draw orders are
 * static, shared by all controls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using CoolEngine.Engine;


namespace CoolEngine.Gui
{
    public class GuiControl : Component, IDrawable, IUpdateable, IGameComponent
    {
        /// <summary>
        /// Keys are draw orders, so enumeration is ascending and two children cannot share one; Add
        /// throws ArgumentException on a clash.
        /// </summary>
        SortedList<int, GuiControl> controls = new SortedList<int, GuiControl>();
        ReadOnlyCollection<GuiControl> readonlyControls;

        public ReadOnlyCollection<GuiControl> Controls
        {
            get { return readonlyControls; }
        }

        static GuiControl activeControl;
        /// <summary>
        /// Increments per construction, so the first control gets 0, the next 1, and so on across
        /// every tree; a child built after its parent sorts after it.
        /// </summary>
        static int currentDrawOrder;

        bool focus;
        public bool HasFocus
        {
            get { return focus; }
            // Setting false clears only this flag; ActiveControl keeps pointing at this control.
            set
            {
                focus = value;

                // Through ActiveControl, which clears the previous control's flag.
                if( focus )
                    ActiveControl = this;
            }
        }

        public Vector2 TopLeft
        {
            get { return new Vector2( DrawLocation.X, DrawLocation.Y ); }
        }

        public Vector2 BottomRight
        {
            // Right and Bottom are X + Width and Y + Height, so a 1x1 control at (0,0) gives
            // (1,1), one past its last pixel.
            get
            {
                return new Vector2( DrawLocation.Right,
                                                DrawLocation.Bottom );
            }
        }

        public event EventHandler<MouseClickEventArgs> MouseClick;

        protected virtual void OnMouseClick( MouseClickEventArgs e )
        {
            var handler = MouseClick;
            if( handler != null )
                handler( this, e );
        }

        public class MouseClickEventArgs : EventArgs
        {
            public Vector2 Location { get; set; }
            public MouseState MouseState { get; set; }    
            public static readonly MouseClickEventArgs Empty = new MouseClickEventArgs();

            public MouseClickEventArgs() { }
            public MouseClickEventArgs( Vector2 location, MouseState mouseState )
            {
                this.Location = location;
                this.MouseState = mouseState;
            }
        }
        

        public Rectangle DrawLocation { get; set; }
        
        public CoolGame Game { get; private set; }
        public GraphicsDevice GraphicsDevice { get; private set; }
        protected SpriteBatch Batch { get; private set; }
        public GuiRenderer Renderer { get; private set; }
        public GuiControl Parent { get; private set; }

        public Color Tint { get; set; }
        public static GuiControl ActiveControl 
        { 
            get { return activeControl; }
            // Assigning null throws NullReferenceException at the final assignment, after the
            // previous control has already lost focus.
            set
            {
                if( activeControl != null )
                    activeControl.focus = false;

                activeControl = value;

                activeControl.focus = true;
            }
        }

        public bool MouseVisible { get; set; }

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// The sorted list this control sits in, its parent's or the renderer's; the DrawOrder
        /// setter re-keys it there.
        /// </summary>
        SortedList<int, GuiControl> containingList;

        public GuiControl( CoolGame game, GuiRenderer renderer, GuiControl parent )
        {
            Parent = parent;
            DrawLocation = new Rectangle( 0, 0, 1, 1 );

            // Read before registration below, since both lists key the control by DrawOrder.
            drawOrder = currentDrawOrder++;

            if( parent != null )
            {
                // A draw order already used under this parent throws here, before Game or Renderer
                // are set.
                parent.controls.Add( this.DrawOrder, this );
                this.containingList = parent.controls;
            }

            if( game != null )
            {
                Game = game;
                GraphicsDevice = game.GraphicsDevice;
            }

            if( renderer != null )
            {
                Renderer = renderer;

                if( parent == null )
                {
                    renderer.AddControl( this );
                    this.containingList = Renderer.controls;
                }
            }

            MouseVisible = true;
            
            Tint = Color.White;

            // Wraps the live Values view, so children constructed later, such as a Window's title
            // and body, still appear in Controls.
            readonlyControls = new ReadOnlyCollection<GuiControl>( controls.Values );
        }

        public GuiControl( CoolGame game, GuiRenderer renderer ) : 
            this( game, renderer, null )
        {
        }

        public GuiControl() : 
            this( GameManager.Game, GameManager.GuiRenderer )
        {
        }

        public Vector2 GetCoordinate( Vector2 normalised )
        {
            // Scales a 0-to-1 position by the size and offsets it by TopLeft: with DrawLocation
            // (10, 20, 200, 100), (0.5, 0.5) maps to (110, 70).
            return ( normalised * new Vector2( DrawLocation.Width, DrawLocation.Height ) ) + TopLeft;
        }

        protected virtual void InitializeComponent()
        {
            
        }

        /// <summary>
        /// Needs Game and Renderer set. Children initialise before InitializeComponent, so subclass
        /// setup runs with its children ready; IsInitialized stops a child being initialised twice.
        /// </summary>
        public virtual void Initialize()
        {
            GraphicsDevice = Game.GraphicsDevice;

            // Renderer.Batch is null unless the renderer's Initialize has run outside design mode.
            this.Batch = Renderer.Batch;

            foreach( var control in Controls )
            {
                if( !control.IsInitialized )
                    control.Initialize();
            }

            InitializeComponent();

            IsInitialized = true;
        }

        internal void BeginDraw()
        {
            GraphicsDevice.ScissorRectangle = DrawLocation;
        }

        /// <summary>
        /// Children render first, then BeginDraw resets the scissor to this control's own
        /// rectangle, since each child left its own there; in the renderer's Immediate batch this
        /// control's sprites go out after its children's. Visible is checked by the caller, so a
        /// hidden control's whole subtree is skipped.
        /// </summary>
        internal void Render( GameTime gameTime )
        {
            foreach( var control in Controls )
            {
                if( control.Visible )
                    control.Render( gameTime );
            }

            BeginDraw();

            Draw( gameTime );

            EndDraw();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        internal void EndDraw()
        {
        }

        bool enabled = true;

        public virtual bool Enabled
        {
            get { return enabled; }

            set
            {
                // EnabledChanged fires on every assignment, even when the value is unchanged;
                // Visible, UpdateOrder and DrawOrder behave the same.
                enabled = value;

                OnEnabledChanged( this, EventArgs.Empty );
            }
        }

        public event EventHandler<EventArgs> EnabledChanged;

        protected virtual void OnEnabledChanged( object sender, EventArgs e )
        {
            EventHandler<EventArgs> handler = EnabledChanged;
            if( handler != null )
            {
                handler( sender, e );
            }
        }

        public virtual void Update( GameTime gameTime )
        {
        }

        int updateOrder;
        public int UpdateOrder
        {
            get { return updateOrder; }
            set
            {
                updateOrder = value;
                var handler = UpdateOrderChanged;
                if( handler != null )
                    handler( this, EventArgs.Empty );
            }
        }

        public event EventHandler<EventArgs> UpdateOrderChanged;

        bool visible = true;

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;

                OnVisibleChanged( this, EventArgs.Empty );
            }
        }

        public event EventHandler<EventArgs> VisibleChanged;

        protected virtual void OnVisibleChanged( object guiComponent, EventArgs eventArgs )
        {
            var handler = this.VisibleChanged;

            if( handler != null )
                handler( guiComponent, eventArgs );
        }


        public virtual void Draw( GameTime gameTime )
        {
        }

        int drawOrder;
        public int DrawOrder
        {
            get { return drawOrder; }
            set
            {
                // A new value throws if containingList is null, which happens when the control has
                // no parent and no renderer. Added under the new key first, so a clash leaves it
                // listed.
                if( value != drawOrder )
                {
                    // Moving from key 3 to 7 adds under 7, then removes 3.
                    containingList.Add( value, this );
                    containingList.Remove( drawOrder );
                }

                drawOrder = value;

                if(DrawOrderChanged != null)
                    DrawOrderChanged( this, EventArgs.Empty );
            }
        }

        public event EventHandler<EventArgs> DrawOrderChanged;
    }
}
