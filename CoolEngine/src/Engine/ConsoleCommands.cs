/*
 * Holds engine commands that the reflection scan picks up from their attributes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Xna.Framework.Input;

using CoolEngine.Engine.Input;


namespace CoolEngine.Engine
{
    public static class ConsoleCommands
    {
        /// <summary>
        /// The scan registers this as game.quit and binds Escape on its Down stage to that same
        /// string.
        /// </summary>
        [SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "ignored", Justification = "Needed to fit the delegate." )]
        [DefaultBoundKey( Keys.Escape, ButtonPressStage.Down, null )]
        [Command( Command = "game.quit", Description = "Quits the game", Name = "Quit", Help = "" )]
        public static string Quit( params string[] ignored )
        {
            Environment.Exit( 0 );

            return null;
        }
    }
}
