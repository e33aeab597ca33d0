using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CoolEngine.Engine
{
    /// <summary>
    /// Class dedicated to drawing all the game components that should exist in world space.
    /// </summary>
    public class WorldRenderer : Gui.GuiControl
    {
        private Camera camera;
        /// <summary>
        /// The camera that the renderer will use to spit out its draws.
        /// </summary>
        public Camera Camera
        {
            get { return camera; }
            set { camera = value; }
        }

        private SceneGraph scene;
        /// <summary>
        /// A SceneGraph that holds references to all the models that exist in the
        /// game world.
        /// </summary>
        public SceneGraph Scene
        {
            get { return scene; }
            set { scene = value; }
        }

        /// <summary>
        /// Initialises a blank instance of the WorldRenderer.  Used purely to
        /// add the class to the visual studio designer as a component.
        /// </summary>
        public WorldRenderer()
        {
            // Int32.MinValue draws the world before every GUI control, so 2D overlays appear on
            // top. The designer constructor leaves Camera and Scene null, and Draw would throw.
            DrawOrder = Int32.MinValue;
        }

        /// <summary>
        /// Initialises a new instance of the WorldRenderer.
        /// </summary>
        /// <param name="camera">
        /// The camera that will be used for drawing.
        /// </param>
        /// <param name="game">
        /// The game that this renderer is attached to.
        /// </param>
        /// <param name="renderer">
        /// The renderer that will be using this class.
        /// </param>
        public WorldRenderer(Camera camera, CoolGame game, Gui.GuiRenderer renderer)
            : base(game, renderer, Gui.GameMenuControl.Instance)
        {
            this.Camera = camera;
            DrawOrder = Int32.MinValue;
            // Each renderer owns a new empty scene; models have to be added to Scene.Models to be
            // drawn.
            Scene = new SceneGraph(game);
        }

        /// <summary>
        /// Sets default base values of the renderer.
        /// </summary>
        public override void Initialize()
        {
            Visible = true;
            Enabled = true;
            // Covers the full preferred back buffer size, read at Initialize, so later resolution
            // changes are not picked up.
            DrawLocation = new Rectangle(0, 0, Game.Graphics.PreferredBackBufferWidth, Game.Graphics.PreferredBackBufferHeight);
            Variables.RegisterControl("renderer", this);
            base.Initialize();
        }

        /// <summary>
        /// Handles the drawing of models.
        /// </summary>
        /// <param name="gameTime">
        /// The game timings.
        /// </param>
        public override void Draw(GameTime gameTime)
        {
            // Fuchsia makes any area that no model covers stand out clearly.
            GraphicsDevice.Clear(Color.Fuchsia);
            foreach (Model m in Scene.Models)
            {
                // Frustum culling against the camera given at construction, not necessarily
                // Camera.ActiveCamera.
                if (m.CanBeSeen(Camera.Frustum))
                {
                    m.Draw(gameTime);
                }
            }
            base.Draw(gameTime);
        }
    }
}
