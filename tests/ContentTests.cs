/*
 * Checks the content pipeline for Python source files both ways. The prebuilt Camera asset is
 * loaded through an ordinary ContentManager. Script.py is imported, processed and compiled to an
 * XNB in memory, then read back through a ContentManager that serves those bytes. Both checks
 * compare the loaded text with the .py file on disk.
 */
using System;
using System.IO;
using ContentExtensions;
using CoolEngine.Engine.Scripting;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace CoolEngine.Tests
{
    [Collection("Game")]
    public class ContentTests
    {
        /// <summary>
        /// The scripts folder is found from the solution root, not from the test output folder, so
        /// the tests read the same sources the build uses.
        /// </summary>
        private static readonly string scripts = Path.Combine(FindRoot(), "CoolEngine", "Content", "Scripts");

        [Fact]
        public void BuiltCameraModuleReadsBackThroughAContentManager()
        {
            var file = new ContentManager(new GameServiceContainer(), "Content").Load<PythonSourceFile>(@"Scripts\Camera");

            Assert.Equal("Camera", file.Module);
            Assert.Equal(File.ReadAllText(Path.Combine(scripts, "Camera.py")), file.Text);
        }

        [Fact]
        public void PluginWritesAnUnsetModuleNameAsEmpty()
        {
            string path = Path.Combine(scripts, "Script.py");
            var processed = new PythonSourceProcessor().Process(new PythonImporter().Import(path, null), null);
            var xnb = new MemoryStream();
            // Compiles for DesktopGL with the Reach profile and no compression. The scripts folder
            // is passed as both the output and root directory.
            new ContentCompiler().Compile(xnb, processed, TargetPlatform.DesktopGL, GraphicsProfile.Reach, false, scripts, scripts);

            // Whatever asset name is asked for, the stream manager returns the in-memory XNB.
            var file = new StreamContentManager(new MemoryStream(xnb.ToArray())).Load<PythonSourceFile>("Script");

            // Script.py gets no module name from processing, and the plugin writes that as an
            // empty string, not null.
            Assert.Equal("", file.Module);
            Assert.Equal(File.ReadAllText(path), file.Text);
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up one folder at a time from the test binaries until it finds the folder
            // holding CoolEngine.slnx.
            while (!File.Exists(Path.Combine(dir.FullName, "CoolEngine.slnx")))
                dir = dir.Parent;
            return dir.FullName;
        }

        private class StreamContentManager : ContentManager
        {
            private readonly Stream stream;

            public StreamContentManager(Stream stream) : base(new GameServiceContainer())
            {
                this.stream = stream;
            }

            protected override Stream OpenStream(string assetName)
            {
                return stream;
            }
        }
    }
}
