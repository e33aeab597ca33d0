/*
 * Thrown by RunCommand when the first token names no registered command; it carries that token,
 * the remaining arguments and the full line so a caller can report what was typed.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;


namespace CoolEngine.Engine
{
    [Serializable]
    public class CommandNotFoundException : Exception
    {
        public string Command { get; private set; }

        public ReadOnlyCollection<String> Arguments { get; private set; }

        public string CommandLine { get; private set; }

        /// <summary>
        /// Leaves Command, Arguments and CommandLine null.
        /// </summary>
        public CommandNotFoundException() { }

        public CommandNotFoundException( string message, string command, 
                        string[] arguments, string commandLine ) : base( message ) 
        {
            this.Command = command;
            // Wraps the given array rather than copying it, and a null array makes the
            // ReadOnlyCollection constructor throw ArgumentNullException.
            this.Arguments = new ReadOnlyCollection<string>( arguments );
            this.CommandLine = commandLine;
        }

        public CommandNotFoundException( string message, Exception inner, string command, 
                        string[] arguments, string commandLine ) : base( message, inner ) 
        {
            this.Command = command;
            this.Arguments = new ReadOnlyCollection<string>( arguments );
            this.CommandLine = commandLine;
        }

        protected CommandNotFoundException( SerializationInfo info, StreamingContext context ) : 
                        base( info, context ) { }
    }
}
