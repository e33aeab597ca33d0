/*
 * Attribute for methods recording a Name, Help text and Module; the parameterless constructor
 * leaves all three null until set through named properties.
 */
using System;


namespace CoolEngine.Engine.Scripting
{
    [AttributeUsage( AttributeTargets.Method )]
    public sealed class PythonMethodAttribute : Attribute
    {
        public string Name { get; set; }
        
        public string Help { get; set; }
        
        public string Module { get; set; }


        public PythonMethodAttribute() { }

        public PythonMethodAttribute( string name, string help, string module )
        {
            Name = name;
            Help = help;
            Module = module;
        }
    }
}
