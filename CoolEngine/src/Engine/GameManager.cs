using Microsoft.Xna.Framework.Graphics;
using CoolEngine.Gui;

namespace CoolEngine.Engine
{
    /// <summary>
    /// Provides access to common game objects.
    /// 
    /// (My philosophy of when to use a static in C#: when we need to have
    /// accessible state, but the object should clearly only happen once.)
    /// </summary>
    public static class GameManager
    {
        private static CoolGame game;

        public static CoolGame Game
        {
            get { return GameManager.game; }
            set { GameManager.game = value; }
        }
        
        public static GuiRenderer GuiRenderer { get; set; }

        public static Camera Camera { get; set; }

        public static GraphicsDevice GraphicsDevice
        {
            // Gives null while no game has been set, instead of throwing.
            get { return Game == null ? null : Game.GraphicsDevice; }
        }
    }
}
