/*
 * Wraps an IronPython source that is compiled once, when the Script is built, and gives it its own
 * scope. Parameters become scope variables before each run. Run starts the code on a task and
 * returns at once, while Execute runs it on the calling thread and casts the result to T.
 */
using IronPython.Hosting;
using Microsoft.Scripting.Hosting;
using System.Threading.Tasks;

namespace CoolEngine.Engine.Scripting
{
    public struct ScriptParameter
    {
        public string Name;
        public object Value;

        public ScriptParameter(string name, object value)
        {
            this.Name = name;
            this.Value = value;
        }
    }
    public class Script
    {
        private Microsoft.Scripting.Hosting.ScriptSource program;
        private Microsoft.Scripting.Hosting.CompiledCode compiled;
        /// <summary>
        /// Reading ScriptManager.Engine runs ScriptManager's static constructor first, which
        /// creates the engine, so this is never read before it exists.
        /// </summary>
        private static ScriptEngine engine = ScriptManager.Engine;
        public ScriptScope Scope { get; private set; }

        private Script(ScriptSource program)
        {
            this.program = program;
            Scope = ScriptManager.Engine.CreateScope();
            // Compiling here means syntax errors are thrown from FromFile or FromString, not later
            // from Run or Execute.
            compiled = program.Compile();
        }

        public static Script FromFile(string filename)
        {
            return new Script(engine.CreateScriptSourceFromFile(filename));
        }

        public static Script FromString(string program)
        {
            return new Script(engine.CreateScriptSourceFromString(program, "py", Microsoft.Scripting.SourceCodeKind.AutoDetect));
        }

        public void Run(params ScriptParameter[] args)
        {
            foreach (ScriptParameter arg in args)
            {
                // The scope is kept between calls, so a variable set by an earlier call stays
                // until it is overwritten.
                Scope.SetVariable(arg.Name, arg.Value);
            }

            // The task is not kept, so the caller cannot wait for the script or read a result from
            // Run.
            Task.Factory.StartNew(() => compiled.Execute(Scope));
        }

        public T Execute<T>(params ScriptParameter[] args)
        {
            foreach (ScriptParameter arg in args)
            {
                Scope.SetVariable(arg.Name, arg.Value);
            }

            // Execute returns dynamic, so the cast goes through object to stay a plain cast.
            return (T)(object)compiled.Execute(Scope);
        }
    }
}
