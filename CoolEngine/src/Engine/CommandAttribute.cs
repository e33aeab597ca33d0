/*
 * Marks a public method as a console command: the scanner uses Command as the lookup key and
 * copies Name, Description and Help into a Command, once per attribute.
 */
using System;


namespace CoolEngine.Engine
{
    [AttributeUsage( AttributeTargets.Method, Inherited = true, AllowMultiple = true )]
    public sealed class CommandAttribute : Attribute
    {
        public CommandAttribute()
        {
        }


        public string Name
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public string Help
        {
            get;
            set;
        }
        
        public string Command
        {
            get;
            set;
        }
    }
}
