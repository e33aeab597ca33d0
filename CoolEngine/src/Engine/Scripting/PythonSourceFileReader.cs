/*
 * Content pipeline reader that builds a PythonSourceFile from two strings read in order, module
 * name first and then source text.
 */
using Microsoft.Xna.Framework.Content;

namespace CoolEngine.Engine.Scripting
{
    public class PythonSourceFileReader : ContentTypeReader<PythonSourceFile>
    {
        protected override PythonSourceFile Read(ContentReader input, PythonSourceFile existingInstance)
        {
            var file = new PythonSourceFile();
            file.Module = input.ReadString();
            file.Text = input.ReadString();

            return file;
        }
    }
}
