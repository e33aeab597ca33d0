/*
 * Bundles a command's display name, description, help text and the delegate that runs it;
 * CommandParser stores these by command string and passes the arguments to Target.
 */
using System;


namespace CoolEngine.Engine
{
    public class Command
    {
        public Command( string name, string description, string help, Func<string[], string> target )
        {
            this.Name = name;
            this.Description = description;
            this.Help = help;
            this.Target = target;
        }
        
        public string Name { get; private set; }

        public string Description { get; private set; }

        public string Help { get; private set; }

        public Func<string[], string> Target { get; private set; }
    }
}
