/*
 * A data-free marker that can be applied only to assemblies.
 */
using System;


namespace CoolEngine.Engine.Scripting
{
    [AttributeUsage( AttributeTargets.Assembly )]
    public sealed class ContainsBoundPythonCommands : Attribute
    {
    }
}
