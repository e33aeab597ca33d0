using System;
using System.ComponentModel;
using CoolEngine.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CoolEngine.Engine.Input;

namespace CoolEngine.Gui
{
    /// <summary>
    /// A full screen window that can have its location and size be set, and be root for
    /// other GuiControls to be added to it.
    /// </summary>
    public class GameMenuControl : GuiControl
    {
        /// <summary>
        /// Tracks construction separately from Instance, so a second GameMenuControl is refused
        /// even though Instance would otherwise be overwritten.
        /// </summary>
        private static bool hasInstance = false;
        private static GameMenuControl instance;
        /// <summary>
        /// The instance of the GameMenuControl.
        /// </summary>
        public static GameMenuControl Instance
        {
            get { return instance; }
            private set { instance = value; }
        }

        /// <summary>
        /// Initialises a new instance of GameMenuControl.
        /// </summary>
        public GameMenuControl()
        {
            // The designer may create several instances, so the check is skipped in design mode
            // for this constructor only. Site is not set yet here, so DesignMode would be false.
            if (hasInstance && LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                throw new InvalidOperationException("Only one instance is allowed.");
            }
            hasInstance = true;
            Instance = this;
        }

        /// <summary>
        /// Initialises a new instance of GameMenuControl.
        /// </summary>
        /// <param name="game">
        /// The game that this GuiControl will be added to.
        /// </param>
        /// <param name="renderer">
        /// The GuiRenderer that will draw this GuiControl.
        /// </param>
        public GameMenuControl(CoolGame game, GuiRenderer renderer)
            : base(game, renderer)
        {
            // The runtime constructor has no design-mode exemption; building a second CoolGame in
            // the same process throws here.
            if (hasInstance)
            {
                throw new InvalidOperationException("Only one instance is allowed.");
            }
            hasInstance = true;
            Instance = this;
        }
    }
}
