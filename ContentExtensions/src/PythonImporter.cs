using System.IO;
using Microsoft.Xna.Framework.Content.Pipeline;

namespace ContentExtensions
{
    /// <summary>
    /// This class imports a Python source file as text into the format used by the
    /// XNA Framework Content Pipeline.
    /// </summary>
    [ContentImporter(".py", DisplayName = "Python Importer", DefaultProcessor = "PythonSourceProcessor")]
    public class PythonImporter : ContentImporter<string>
    {
        public override string Import(string filename, ContentImporterContext context)
        {
            // Reads the whole file as one string; the encoding is detected from a byte order mark,
            // otherwise UTF-8.
            return File.ReadAllText(filename);
        }
    }
}
