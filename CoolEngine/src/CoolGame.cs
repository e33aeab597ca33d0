using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CoolEngine.Engine;
using CoolEngine.Gui;
using CoolEngine.Engine.Input;

namespace CoolEngine
{
    /// <summary>
    /// Base class for managing the game, sets up the renderers, camera, console
    /// and scripting.
    /// </summary>
    public class CoolGame : Game
    {
        #region Properties
        private GraphicsDeviceManager graphics;
        /// <summary>
        /// The graphics handler for this game.
        /// </summary>
        public GraphicsDeviceManager Graphics
        {
            get { return graphics; }
            private set { graphics = value; }
        }

        private GuiRenderer guiRenderer;
        /// <summary>
        /// The renderer for all GuiControls.
        /// </summary>
        public GuiRenderer GuiRenderer
        {
            get { return guiRenderer; }
            private set { guiRenderer = value; }
        }

        private SpriteBatch batch;
        /// <summary>
        /// The sprite batch for drawing all 2D sprites.
        /// </summary>
        public SpriteBatch Batch
        {
            get { return batch; }
            private set { batch = value; }
        }

        private Camera camera;
        /// <summary>
        /// Stores the current camera (your view in the game).
        /// </summary>
        public Camera Camera
        {
            get { return camera; }
            set { camera = value; }
        }

        #endregion
        #region Constructors
        /// <summary>
        /// Initialises an instance of CoolGame.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "CoolEngine.Engine.WorldRenderer")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "CoolEngine.Engine.ConsoleWindow")]
        public CoolGame()
        {
            // Set first so that anything built afterwards can reach the game through GameManager.
            GameManager.Game = this;
            Graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = @".\Content";

            // Order matters: the GUI renderer must exist before the menu control, and the menu
            // must exist before the console and world renderer, which attach to
            // GameMenuControl.Instance.
            ScanForBoundItems();
            SetUpRenderer();
            SetUpGameMenuControl();
            SetUpCamera();
            SetUpScripting();
            
            // Neither object is kept; each is created for its side effects, such as registering
            // itself with the game.
            new ConsoleWindow(this, GuiRenderer);
            // Uses GameManager.Camera, which SetUpCamera assigned above.
            new WorldRenderer(GameManager.Camera, this, GuiRenderer);
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void SetUpScripting()
        {
            Engine.Scripting.ScriptManager.SetUpScripts(this);
        }

        private void SetUpCamera()
        {
            Camera = new Camera(this);
            GameManager.Camera = Camera;
            Components.Add(Camera);
        }
        
        private static void ScanForBoundItems()
        {
            CommandParser.ScanForBoundCommands();
            Variables.ScanForBoundVariables();
            Engine.Scripting.ScriptManager.SearchForBoundFunctions();
        }

        private void SetUpGameMenuControl()
        {
            GameMenuControl gameMenu = new GameMenuControl(this, GuiRenderer);
            Components.Add(gameMenu);
            Services.AddService(typeof(GameMenuControl), gameMenu);
        }

        private void SetUpRenderer()
        {
            // Added as a component so XNA calls it for update and draw.
            GuiRenderer = new GuiRenderer(this, false);
            GameManager.GuiRenderer = GuiRenderer;
            Components.Add(GameManager.GuiRenderer);
            Services.AddService(typeof(GuiRenderer), GuiRenderer);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Sets up all fields and such to their defaults.  Must remain a method
        /// due to the way it is handled by XNA.
        /// </summary>
        protected override void Initialize()
        {
            // Created here because the GraphicsDevice exists only once initialisation has begun;
            // it must come before base.Initialize, which initialises the components.
            Batch = new SpriteBatch(GraphicsDevice);
            base.Initialize();
        }

        /// <summary>
        /// Method overridden to update all listeners.
        /// </summary>
        /// <param name="gameTime">
        /// The timing values of the game.
        /// </param>
        protected override void Update(GameTime gameTime)
        {
            // Input is handled before the components update, so they react to input in the same
            // frame.
            InputHandler.HandleInput(PlayerIndex.One);
            base.Update(gameTime);
        }
        #endregion
    }
}
