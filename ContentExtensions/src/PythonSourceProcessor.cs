using System;
using System.ComponentModel;
using Microsoft.Xna.Framework.Content.Pipeline;

using CoolEngine.Engine.Scripting;

using TImport = System.String;
using TOutput = CoolEngine.Engine.Scripting.PythonSourceFile;

namespace ContentExtensions
{
    /// <summary>
    /// This class will be instantiated by the XNA Framework Content Pipeline
    /// to apply custom processing to content data, converting an object of
    /// type TInput to TOutput. The input and output types may be the same if
    /// the processor wishes to alter data without changing its type.
    ///
    /// This should be part of a Content Pipeline Extension Library project.
    /// </summary>
    [ContentProcessor(DisplayName = "Python Source Processor")]
    public class PythonSourceProcessor : ContentProcessor<TImport, TOutput>
    {
        private string mModuleName;

        /// <summary>
        /// DefaultValue only informs the property grid; the field stays null until set, and the
        /// writer later turns null into an empty string.
        /// </summary>
        [DefaultValue("")]
        [Description("What module to place this source file in.")]
        [DisplayName("Module name")]
        public string ModuleName
        {
            get { return mModuleName; }
            set { mModuleName = value; }
        }


        public override PythonSourceFile Process(TImport input, ContentProcessorContext context)
        {
            PythonSourceFile ret = new PythonSourceFile();
          
                // Every file built with this processor instance gets the same module name.
                ret.Module = ModuleName;
                // The text is passed through unchanged; no parsing or validation happens at build
                // time.
                ret.Text = input;
            
            return ret;
        }
    }
}
