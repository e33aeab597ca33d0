using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;


using CoolEngine.Engine.Scripting;

namespace ContentExtensions
{
    /// <summary>
    /// This class will be instantiated by the XNA Framework Content Pipeline
    /// to write the specified data type into binary .xnb format.
    ///
    /// This should be part of a Content Pipeline Extension Library project.
    /// </summary>
    [ContentTypeWriter]
    public class PythonSourceFileWriter : ContentTypeWriter<PythonSourceFile>
    {
        protected override void Write(ContentWriter output, PythonSourceFile value)
        {
            // Writing a null string throws, so an unset module name is stored as an empty string.
            if (value.Module == null)
            {
                value.Module = ""; 
            }

          
            // The runtime reader must read the module first and then the text, in this same order.
            output.Write(value.Module);
            output.Write(value.Text);
        
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            // This is an assembly-qualified type name, so renaming the reader class or its
            // assembly breaks loading at runtime.
            return "CoolEngine.Engine.Scripting.PythonSourceFileReader, CoolEngine";
        }
    }
}
