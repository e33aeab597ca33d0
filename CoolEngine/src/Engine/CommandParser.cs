/*
 * Keeps one static table from command strings to Command objects. ScanForBoundCommands fills it by
 * reflection, turning each CommandAttribute into a delegate-backed Command and binding any
 * DefaultBoundKey attributes to the same string. RunCommand tokenises a line, looks up its first
 * token and passes the rest to the delegate, so a scan or RegisterCommand must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using CoolEngine.Engine.Input;


namespace CoolEngine.Engine
{
    public static class CommandParser
    {
        static Dictionary<string, Command> boundCommands = 
                                    new Dictionary<string, Command>();

        /// <summary>
        /// Returns the live dictionary, not a copy, so entries added through it are runnable too.
        /// </summary>
        public static Dictionary<string, Command> Commands
        {
            get { return boundCommands; }
        }

        
        public static void RegisterCommand( string commandName, Command command )
        {
            // Add throws ArgumentException on a repeated name, so scanning an assembly twice fails
            // at its first command.
            boundCommands.Add( commandName, command );
        }

        
        public static string RunCommand( string commandLine )
        {
            string[] tokens = commandLine.Tokenise();

            // A blank line yields no tokens, so this index throws IndexOutOfRangeException. For
            // the line game.quit now, command is game.quit and args is [now].
            string command = tokens[0];
            string[] args = tokens.Skip( 1 ).ToArray();

            if( boundCommands.ContainsKey( command ) )
            {
                Command currentCommand = boundCommands[command];

                return currentCommand.Target( args );
            }
            else
            {
                throw new CommandNotFoundException( "Command not found", command, args, commandLine );
            }
        }

        
        public static void ScanForBoundCommands()
        {
            ScanForBoundCommands( AppDomain.CurrentDomain.GetAssemblies() );
        }

        
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Reliability", 
                        "CA2001:AvoidCallingProblematicMethods", MessageId = "System.GC.Collect" )]
        public static void ScanForBoundCommands( Assembly[] assemblies )
        {
            foreach( var assembly in assemblies )
            {
                foreach( var type in assembly.GetTypes() )
                {
                    // GetMethods() with no flags returns only public methods.
                    foreach( MethodInfo method in type.GetMethods() )
                    {
                        var attributes = 
                            method.GetCustomAttributes( typeof( CommandAttribute ), true );

                        foreach( object attribute in attributes )
                        {
                            var command = (CommandAttribute)attribute;

                            // CreateDelegate throws unless the method is static and fits
                            // Func<string[], string>.
                            var methodDelegate = 
                                (Func<string[], string>)Delegate.CreateDelegate( 
                                            typeof( Func<string[], string> ), method );

                            var boundCommand = new Command( command.Name, 
                                    command.Description, command.Help, methodDelegate );

                            // Keyed by the attribute's Command string, not its Name.
                            CommandParser.RegisterCommand( command.Command, boundCommand );

                            // Look for DefaultBoundKeyAttribute
                            var boundKeyAttributes =
                                method.GetCustomAttributes( 
                                    typeof( DefaultBoundKeyAttribute ), true );

                            foreach( object attri in boundKeyAttributes )
                            {
                                var boundKeyAttribute = 
                                                    (DefaultBoundKeyAttribute)attri;

                                // Each key is bound to the command string rather than to the
                                // delegate.
                                InputHandler.BindKey( boundKeyAttribute.Key, 
                                    command.Command, boundKeyAttribute.ButtonPressStage );
                            }
                        }
                    }
                }
            }

            // Optimized mode lets the runtime skip this generation-0 collection.
            GC.Collect( 0, GCCollectionMode.Optimized );
        }
    }
}
